using UnityEngine;

// The desktop's background video; the tower defense manager finds it when a game starts
public class BackgroundVideoPlayer : MonoBehaviour
{
}
