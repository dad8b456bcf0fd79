/*
 * Places this arrow just outside one edge of its parent rect, on the side chosen by arrowType.
 * Start launches a coroutine that waits 0.2 seconds before reading the sizes. A right arrow
 * flagged as the last mission's arrow is then shifted further right and made to face positive x.
 * SetIsLastMissionArrow sets that flag and applies the shift at once. If it is called before the
 * coroutine finishes, the coroutine later overwrites the position and applies the shift again from
 * the fresh value.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LevelArrowAutoPositioning : MonoBehaviour {

    [SerializeField]
    private RectTransform parent;
    [SerializeField]
    private RectTransform arrow;
    [SerializeField]
    private Arrow arrowType;

    private bool isLastMissionArrow;

    private readonly float lastMissionXOffset = 28f;

    private void Awake()
    {
        isLastMissionArrow = false;
    }

    // Use this for initialization
    void Start ()
    {
        StartCoroutine(SetArrowPosition());
    }

    private IEnumerator SetArrowPosition()
    {
        yield return new WaitForSeconds(0.2f);
        // Replaces the serialized references with this object's own rect and its parent's rect.
        parent = this.transform.parent.gameObject.GetComponent<RectTransform>();
        arrow = this.gameObject.GetComponent<RectTransform>();

        // These are half sizes, measured from the centres. For example, a parent 200 wide and an
        // arrow 40 wide give a right arrow x of 100 + 20 = 120.
        float pWidth = parent.rect.width / 2;
        float pHeight = parent.rect.height / 2;
        float aWidth = arrow.rect.width / 2;
        float aHeight = arrow.rect.height / 2;

        if (arrowType == Arrow.Right)
        {
            arrow.localPosition = new Vector3(pWidth + aWidth, 0, 0);
            if (isLastMissionArrow)
            {
                LastMissionArrowFixPosition();
            }
        }
        else if (arrowType == Arrow.Left)
        {
            arrow.localPosition = new Vector3(-1 * (pWidth + aWidth), 0, 0);
        }
        else if (arrowType == Arrow.Up)
        {
            arrow.localPosition = new Vector3(0, pHeight + aHeight, 0);
        }
        else if (arrowType == Arrow.Down)
        {
            arrow.localPosition = new Vector3(0, -1 * (pHeight + aHeight), 0);
        }

        yield return null;
    }

    public void SetIsLastMissionArrow()
    {
        isLastMissionArrow = true;
        LastMissionArrowFixPosition();
    }

    private void LastMissionArrowFixPosition()
    {
        Vector3 arrowScale = arrow.localScale;
        // The absolute x scale undoes any mirroring, so the shifted arrow points toward positive
        // x.
        arrowScale.x = System.Math.Abs(arrowScale.x);

        arrow.localScale = arrowScale;

        Vector3 newPosition = arrow.localPosition;
        // Each call adds the offset to the current position, so repeated calls keep moving the
        // arrow.
        newPosition.x += lastMissionXOffset;

        arrow.localPosition = newPosition;
    }
}
