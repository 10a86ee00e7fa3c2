/*
 * Calls the named method on the target with the sender, ignoring targets without that method.
 */
using UnityEngine;

public class GInputEventMessage : MonoBehaviour
{
	public	GameObject		target;
	public string	functionName;

	public void OnEventMessage(GameObject go)
	{
		if (null != target && false == string.IsNullOrEmpty(functionName))
			target.SendMessage(functionName, go, SendMessageOptions.DontRequireReceiver);
	}

}
