/*
 * Empty MonoBehaviour base class that ExtendButton and ExtendLabel derive from.
 */
using UnityEngine;

public class BaseUI : MonoBehaviour
{

}
