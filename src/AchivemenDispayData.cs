/*
 * Serializable holder for an achievement's display text, each paired with a language ID, and its
 * image; it has no logic.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

//data used to represent a achivement
[Serializable]
public class AchivemenDispayData {

    public string AchivementName = string.Empty;
    public string AchivementNameLanguageID = string.Empty;
    public string AchivementDescription = string.Empty;
    public string AchivementDescriptionLanguageID = string.Empty;
    public Sprite AchivementImage;
}
