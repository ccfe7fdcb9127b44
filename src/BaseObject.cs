/*
 * Makes a scene object clickable. A pointer press counts only during gameplay, while the object is
 * available and the level is running. The press asks the queue manager to accept this object, and
 * if it does, a checkmark sprite is stacked above the object and OnClick is invoked. Checkmarks
 * are children of one lazily created parent, so their count is the number of accepted clicks, and
 * subclasses remove or clear them to mark work as done or cancelled. Named notifications switch
 * availability and place the tutorial arrow, and subclasses supply their work in Process, which
 * does nothing here.
 */
using UnityEngine;
using UnityEngine.Events;
using System.Collections;
using UnityEngine.EventSystems;
using System;

public class BaseObject : MonoBehaviour, IInteractiveObject, IPointerDownHandler
{
    [SerializeField]
    private GameObject targetPoint;
    [SerializeField]
    private GameObject checkmarkPoint;
    [SerializeField]
    private Vector3 checkmarkParentOffset;

    public BaseUpgradeableObject BaseUpgradeableObject;

    public bool RemoveCheckmarkManualy = false;

    public bool Processing = false;

    /// <summary>
    /// Backing field for CheckmarkParent; null until the first checkmark access, and null again
    /// after ClearAllCheckmarks destroys it.
    /// </summary>
    private GameObject checkmarkParent;

    /// <summary>
    /// Multiplies both the horizontal spacing and the scale of each checkmark.
    /// </summary>
    private float sizeCheckmark = 1;

    /// <summary>
    /// Horizontal step between neighbouring checkmarks, and the upward lift applied to each one.
    /// </summary>
    private const float CHECKMARK_OFFSET_X = 30;
    private const float CHECKMARK_OFFSET_Y = 5;

    /// <summary>
    /// Starts as an empty delegate so Click can invoke it without a null check.
    /// </summary>
    public Action OnClick = delegate () { };

    public bool CanCancelNotStartedAction = true;

    public bool Available = true;
    public bool PermanentAvailable = true;
    public string NameObject = string.Empty;

    /// <summary>
    /// Falls back to this object itself when no target point is assigned.
    /// </summary>
    public GameObject TargetPoint
    {
        get
        {
            return targetPoint != null ? targetPoint : gameObject;
        }
    }

    /// <summary>
    /// Reading this creates the checkmark parent if it is missing, so after ClearAllCheckmarks it
    /// returns zero.
    /// </summary>
    public int CountCheckmarks
    {
        get
        {
            return CheckmarkParent.transform.childCount;
        }
    }

    /// <summary>
    /// Created on first use as a child of this object and shifted by checkmarkParentOffset;
    /// recreated the same way after being destroyed.
    /// </summary>
    private GameObject CheckmarkParent
    {
        get
        {
            if (checkmarkParent == null)
            {
                checkmarkParent = new GameObject("checkmark_parent");
                checkmarkParent.transform.SetParent(transform);
                CheckmarkParent.transform.localPosition = Vector3.zero + checkmarkParentOffset;
            }
            return checkmarkParent;
        }
    }

    /// <summary>
    /// Registers for four named notifications, and each name matches a handler method further down
    /// in this class.
    /// </summary>
    protected void Awake()
    {
        NotificationCenter.DefaultCenter().AddObserver(this, "SetActiveAllObjects");
        NotificationCenter.DefaultCenter().AddObserver(this, "TurnOffObject");
        NotificationCenter.DefaultCenter().AddObserver(this, "TurnOnObject");
        NotificationCenter.DefaultCenter().AddObserver(this, "OnRotateArrow");
    }

    protected virtual void Start()
    {
        // Keeps the target point on the ground plane while this component runs.
        StartCoroutine(TargetPointFixer());
    }

    private void Click()
    {
        // Clicks are ignored once the level is over.
        if (LevelLoopManager.I.LevelOver)
        {
            return;
        }

        // The checkmark and OnClick follow only when the queue manager accepts this object, so
        // each checkmark stands for one accepted click.
        if (QueueManager.I.AddTargetToQueue(this))
        {
            Debug.Log(String.Format("OnClickObject: '{0}'", gameObject.name.ToString()));
            PutCheckmark();
            OnClick();
        }
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        // Presses count only in the game scene and while Available is set.
        if (TransitionManager.I.IsGame() && Available)
        {
            Click();
        }
    }

    /// <summary>
    /// Returns a fixed size when a target point is assigned; otherwise it returns the largest local
    /// scale component, so a scale of (2, 5, 3) gives 5.
    /// </summary>
    public float GetMaxSize()
    {
        if (targetPoint != null)
        {
            return 35;
        }
        return Mathf.Max(new float[] { transform.localScale.x, transform.localScale.y, transform.localScale.z });
    }

    public virtual IEnumerator Process()
    {
        yield break;
    }

    /// <summary>
    /// Every 0.01 s, sets the target point's world y to 0 and keeps its x and z.
    /// </summary>
    protected virtual IEnumerator TargetPointFixer()
    {
        while (true)
        {
            yield return new WaitForSeconds(0.01f);
            if (targetPoint != null)
            {
                targetPoint.transform.position = new Vector3(targetPoint.transform.position.x, 0, targetPoint.transform.position.z);
            }
        }
    }

    public virtual void InitPropsFromConfig() { }

    /// <summary>
    /// Destroys the parent and all checkmarks at once; the next checkmark access recreates an empty
    /// parent.
    /// </summary>
    public void ClearAllCheckmarks()
    {
        DestroyImmediate(checkmarkParent);
    }

    /// <summary>
    /// The new checkmark's index is childCount - 1 after parenting. The third checkmark gets local
    /// x = 2 × 1 × 30 = 60 and y = 2 × 0.01 + 5 = 5.02, so each one sits one step right of the last
    /// and slightly higher.
    /// </summary>
    public void PutCheckmark()
    {
        var checkmark = new GameObject("checkmark");
        checkmark.transform.SetParent(CheckmarkParent.transform);
        checkmark.transform.localPosition = Vector3.right * ((CheckmarkParent.transform.childCount - 1) * sizeCheckmark) * CHECKMARK_OFFSET_X;
        checkmark.transform.localPosition += Vector3.up * (CheckmarkParent.transform.childCount - 1) * 0.01f + Vector3.up * CHECKMARK_OFFSET_Y;
        checkmark.transform.eulerAngles = new Vector3(90, 0, 0);
        checkmark.transform.localScale = Vector3.one * sizeCheckmark;
        checkmark.layer = 9;
        // With a checkmark point, the world position comes from that point plus the same
        // horizontal step and lift, and then the local upward offset is added on top.
        if (checkmarkPoint != null)
        {
            checkmark.transform.position = checkmarkPoint.transform.position + Vector3.right * ((CheckmarkParent.transform.childCount - 1) * sizeCheckmark) * CHECKMARK_OFFSET_X;
            checkmark.transform.position += Vector3.up * CHECKMARK_OFFSET_Y;
            checkmark.transform.localPosition += Vector3.up * (CheckmarkParent.transform.childCount - 1) * 0.01f + Vector3.up * CHECKMARK_OFFSET_Y;
        }
        var sr = checkmark.AddComponent<SpriteRenderer>();
        sr.sprite = ResourcesManager.I.GetCheckmark();
    }

    /// <summary>
    /// Lays out the remaining checkmarks again by their new indices, using the same rules as
    /// PutCheckmark, which closes the gap left by a removal.
    /// </summary>
    private void UpdateCheckmarks()
    {
        for (int i = 0; i < CheckmarkParent.transform.childCount; i++)
        {
            if (checkmarkPoint == null)
            {
                CheckmarkParent.transform.GetChild(i).transform.localPosition = Vector3.right * (i * sizeCheckmark) * CHECKMARK_OFFSET_X;
            }
            else
            {
                CheckmarkParent.transform.GetChild(i).transform.position = checkmarkPoint.transform.position + Vector3.right * (i * sizeCheckmark) * CHECKMARK_OFFSET_X;
                CheckmarkParent.transform.GetChild(i).transform.position += Vector3.up * CHECKMARK_OFFSET_Y;
            }
            CheckmarkParent.transform.GetChild(i).transform.localPosition += Vector3.up * (i) * 0.01f + Vector3.up * CHECKMARK_OFFSET_Y;
        }
    }

    /// <summary>
    /// Destroys the child at index 0, the oldest checkmark, then lays out the rest again; does
    /// nothing when there are none.
    /// </summary>
    public void RemoveLastCheckmark()
    {
        if (CheckmarkParent.transform.childCount > 0)
        {
            DestroyImmediate(CheckmarkParent.transform.GetChild(0).gameObject);
            UpdateCheckmarks();
        }
    }

    /// <summary>
    /// The notification data must be a string, and only the object whose NameObject matches is
    /// affected.
    /// </summary>
    private void TurnOnObject(Notification notification)
    {
        if (!((string)notification.data).Equals(NameObject))
        {
            return;
        }

        Available = true;
    }

    /// <summary>
    /// Besides disabling clicks, this drops every pending checkmark.
    /// </summary>
    protected virtual void TurnOffObject(Notification notification)
    {
        if (!((string)notification.data).Equals(NameObject))
        {
            return;
        }

        Available = false;

        ClearAllCheckmarks();
    }

    /// <summary>
    /// Objects with PermanentAvailable cleared ignore this broadcast; the others take the boolean
    /// carried in the notification data.
    /// </summary>
    private void SetActiveAllObjects(Notification notification)
    {
        if (!PermanentAvailable)
        {
            return;
        }
        Available = (bool)notification.data;
    }

    /// <summary>
    /// Only the object named in the DataTutorialArrow data gets the tutorial arrow, placed with the
    /// given side and offset.
    /// </summary>
    protected virtual void OnRotateArrow(Notification notification)
    {
        var data = (DataTutorialArrow)notification.data;
        if (!data.NameObject.Equals(NameObject))
        {
            return;
        }
        LocalSingletonBehaviour<TutorialManager>.I.SetArrow(gameObject, data.SideArrow, data.OffsetArrow);
    }
}
