/*
 * Panel with no behaviour of its own beyond what GUIBase provides.
 */
using UnityEngine;

public class LJUIWait : GUIBase
{
}
