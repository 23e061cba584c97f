/*
 * Asset describing one balloonimal: its id, display name, how it is acquired, price, amount paid,
 * sprite frameset and whether it is acquired.
 */
using UnityEngine;

[CreateAssetMenu (fileName="Ballonimal", menuName="Ballonimals/Balloonimal descriptor")]
public class BalloonimalDescriptor : ScriptableObject
{
    public string id;
    public string displayName;

    public enum AquireMethods {Score, Ads, NoAds}
    public AquireMethods aquireMethod;

    public int price;
    public int payed;

    public FrameSet frameset;

    public bool acquired;
}
