/*
 * Spawns rank icons one at a time inside a container, stacked vertically, and ends with an effect
 * at the anchor. If the rank count is zero, it spawns a defeat object instead. Init must run
 * first, because it sets the icon count and the starting offset and then starts the sequence. All
 * the waits use real time, so Time.timeScale does not change the pacing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LevelRankAnimationDistributer : MonoBehaviour
{

    public Transform rankSpawnAnhor;
    public GameObject rankObject;
    public GameObject defeatObject;
    public GameObject fullRankEffect;

    public GameObject rankContainer;

    public float rankOffset;
    public float untilFirst;
    public float timePadding;

    private int currentSpawn = 0;
    private float currentOffset;
    private float calculatedOffset;

    /// <summary>
    /// Holds 3 only until Init replaces it with the decoded count.
    /// </summary>
    private int NumOfRanks = 3;

    public void Init(int totalRank, int thisRank)
    {
		// Both arguments pack three byte counts into bits 16-23, 8-15 and 0-7; the number of icons
		// is the sum for this rank. Example: 0x010102 gives 1+1+2 = 4.
		int tRed = (totalRank >> 16) & 0x0ff;
		int tGreen = (totalRank >> 8) & 0x0ff;
		int tBlue =  totalRank & 0x0ff;

		int rRed = (thisRank >> 16) & 0x0ff;
		int rGreen = (thisRank >> 8) & 0x0ff;
		int rBlue = thisRank & 0x0ff;

		NumOfRanks = rRed + rGreen + rBlue;
        calculatedOffset = rankOffset;
        // Starting one step below zero places the icons at -offset, 0, +offset and so on. For
        // example, with rankOffset 50 and three icons, the y values are -50, 0 and 50.
        currentOffset = calculatedOffset * -1f;
        StartCoroutine("FirstStart");
    }

    IEnumerator FirstStart()
    {
        yield return new WaitForSecondsRealtime(untilFirst);
        StartCoroutine("RankMachine");
    }

    IEnumerator RankMachine()
    {
        if (NumOfRanks != 0)
        {
            GameObject go = Object.Instantiate(rankObject);
            // Passing false keeps local values, so the localPosition set next is relative to the
            // container.
            go.transform.SetParent(rankContainer.transform, false);
            go.transform.localPosition = new Vector3(0f, currentOffset, 0f);
            currentOffset += calculatedOffset;
            ++currentSpawn;

            yield return new WaitForSecondsRealtime(timePadding);

            if (currentSpawn < NumOfRanks)
            {
                // Each further icon runs in a new coroutine rather than in a loop. The counter and
                // offset fields carry the progress from one run to the next.
                StartCoroutine("RankMachine");
            }
            else
            {
                yield return new WaitForSecondsRealtime(0.25f);
                GameObject effect = Object.Instantiate(fullRankEffect);
                effect.transform.position = rankSpawnAnhor.position;
            }
        }
        else
        {
            GameObject go = Object.Instantiate(defeatObject);
            // Here the world position is kept on reparenting, and the defeat object is then moved
            // to the anchor in world space.
            go.transform.SetParent(rankContainer.transform);			
			go.transform.position = rankSpawnAnhor.transform.position;
        }
    }
}
