// Stand-in for the on-screen steering wheel (outside code); the game only switches it on and off.
using UnityEngine;

public class TouchWheel : MonoBehaviour { }
