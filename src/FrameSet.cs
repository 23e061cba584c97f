/*
 * Asset holding an ordered array of frame sprites plus one tail sprite.
 */
using UnityEngine;

[CreateAssetMenu(fileName="frameset", menuName="Ballonimals/Frameset")]
public class FrameSet : ScriptableObject
{
    public Sprite[] frames;
    public Sprite tail;
}
