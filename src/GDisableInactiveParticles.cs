using UnityEngine;

/// <summary>
/// Switches the renderer on only while the system has at least one live particle. A one-slot buffer
/// is enough, because only whether the count is above zero matters.
/// </summary>
public class GDisableInactiveParticles : MonoBehaviour 
{    
    private ParticleSystem.Particle[] unused = new ParticleSystem.Particle[1];
	
	private void Awake()
	{
		// 보이지 않을 경우 꺼지지 않는 관계로 강제로 보이지 않을 경우 Minimap 상에 표시되지 않도록 처리
		GetComponent<ParticleSystemRenderer>().enabled = false;
	}
	
    private void LateUpdate() 
    {
        GetComponent<ParticleSystemRenderer>().enabled = GetComponent<ParticleSystem>().GetParticles( unused ) > 0;
    }
}
