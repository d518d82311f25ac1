// Stand-in for NGUI's UICamera (replacement of the NGUI plug-in, written from the game's callers).
using UnityEngine;

/// Marks a camera whose view takes NGUI's input. Nothing is hit-tested here: a click, press or
/// drag reaches a widget's object as its OnClick / OnPress / OnDrag message.
public class UICamera : MonoBehaviour
{
}
