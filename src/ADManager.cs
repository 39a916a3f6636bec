/*
 * Exposes Nend banner and icon ad components through one manager component.
 */
using NendUnityPlugin.AD;
using UnityEngine;

public class ADManager : SingletonMonoBehaviour<ADManager>
{
    public NendAdBanner nendBanner;
    public NendAdIcon nendIcon;
}
