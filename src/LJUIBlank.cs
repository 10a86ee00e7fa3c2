/*
 * Declares a panel type with no behaviour of its own beyond GUIBase.
 */
using UnityEngine;

public class LJUIBlank : GUIBase
{
}
