/*
 * Holds asset path strings for audio clips, grouped by scene ambience, characters, nightmares,
 * projectiles and UI. The values have no file extension. Numbered variants such as Die1 to Die3
 * are separate fields, so a caller that picks among them has to list each field itself. As with
 * the other constant classes, the MonoBehaviour base adds nothing because only static members are
 * used.
 */
using UnityEngine;


public class ResourcesPaths : MonoBehaviour
{
    #region Public static variables

    /// <summary>
    /// One ambience clip per scene. The manor and menu paths differ only in the scene folder, and
    /// both end in a file named Ambience.
    /// </summary>
    public static readonly string AudioClipSceneManorAmbience = "Assets/Audio/Scene/Manor/Ambience/Ambience";
    public static readonly string AudioClipSceneMenuAmbience = "Assets/Audio/Scene/Menu/Ambience/Ambience";

    #region Audio clips for Characters

    #region Die
    /// <summary>
    /// Only female death clips are defined, three variants numbered 1 to 3.
    /// </summary>
    public static readonly string AudioClipCharacterFemaleDie1 = "Assets/Audio/Units/Characters/Die/Female/Die1";
    public static readonly string AudioClipCharacterFemaleDie2 = "Assets/Audio/Units/Characters/Die/Female/Die2";
    public static readonly string AudioClipCharacterFemaleDie3 = "Assets/Audio/Units/Characters/Die/Female/Die3";
    #endregion

    #region Hit
    /// <summary>
    /// Hit clips come in a female set and a male set of three variants each, so there are six paths
    /// in this group.
    /// </summary>
    public static readonly string AudioClipCharacterFemaleHit1 = "Assets/Audio/Units/Characters/Hit/Female/Hit1";
    public static readonly string AudioClipCharacterFemaleHit2 = "Assets/Audio/Units/Characters/Hit/Female/Hit2";
    public static readonly string AudioClipCharacterFemaleHit3 = "Assets/Audio/Units/Characters/Hit/Female/Hit3";
    public static readonly string AudioClipCharacterMaleHit1 = "Assets/Audio/Units/Characters/Hit/Male/Hit1";
    public static readonly string AudioClipCharacterMaleHit2 = "Assets/Audio/Units/Characters/Hit/Male/Hit2";
    public static readonly string AudioClipCharacterMaleHit3 = "Assets/Audio/Units/Characters/Hit/Male/Hit3";
    #endregion

    #region Walk
    /// <summary>
    /// Walk clips are keyed by ground surface rather than by gender, one path per surface.
    /// </summary>
    public static readonly string AudioClipCharacterWalkConcrete = "Assets/Audio/Units/Characters/Walk/Concrete";
    public static readonly string AudioClipCharacterWalkGravel = "Assets/Audio/Units/Characters/Walk/Gravel";
    public static readonly string AudioClipCharacterWalkLeaves = "Assets/Audio/Units/Characters/Walk/Leaves";
    #endregion

    #endregion

    #region Audio clips for Nightmares

    #region Die
    /// <summary>
    /// Nightmares have two death variants but three hit variants, so a random pick needs a
    /// different range for each group.
    /// </summary>
    public static readonly string AudioClipUnitsNightmaresDie1 = "Assets/Audio/Units/Nightmares/Die/Die1";
    public static readonly string AudioClipUnitsNightmaresDie2 = "Assets/Audio/Units/Nightmares/Die/Die2";
    #endregion

    #region Hit
    public static readonly string AudioClipUnitsNightmaresHit1 = "Assets/Audio/Units/Nightmares/Hit/Hit1";
    public static readonly string AudioClipUnitsNightmaresHit2 = "Assets/Audio/Units/Nightmares/Hit/Hit2";
    public static readonly string AudioClipUnitsNightmaresHit3 = "Assets/Audio/Units/Nightmares/Hit/Hit3";
    #endregion

    #region Spawn
    /// <summary>
    /// A single spawn clip, with no numbered variants.
    /// </summary>
    public static readonly string AudioClipUnitsNightmaresSpawn = "Assets/Audio/Units/Nightmares/Spawn/Spawn";
    #endregion

    #endregion

    #region Audio clips for Projectiles

    #region Crossbow
    #region Fire
    /// <summary>
    /// Only one crossbow fire clip exists, although its name carries the variant number 1.
    /// </summary>
    public static readonly string AudioClipUnitsProjectilesCrossbowFire1 = "Assets/Audio/Units/Projectiles/Crossbow/Fire/Fire1";
    #endregion
    #endregion

    #endregion

    #region Audio clips for UI

    #region Buttons
    /// <summary>
    /// Button feedback clips, one for click and one for hover.
    /// </summary>
    public static readonly string AudioClipUIButtonsClick = "Assets/Audio/UI/Buttons/Click";
    public static readonly string AudioClipUIButtonsHover = "Assets/Audio/UI/Buttons/Hover";
    #endregion

    #endregion

    #endregion
}
