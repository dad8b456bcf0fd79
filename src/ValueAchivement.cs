using UnityEngine;

[System.Serializable]
[CreateAssetMenu(fileName = "New ValueAchivement", menuName = "Achivement/ValueAchivement")]
// Value based achivement, stores a value to be set to player stats to display amount of achivement achived
public class ValueAchivement : BaseAchivement {

    /// <summary>
    /// Target count compared with player stats for this achievement type.
    /// </summary>
    public int value = 0;
    public eAchivementType Type;
}
