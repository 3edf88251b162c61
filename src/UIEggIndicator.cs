using UnityEngine;

/// <summary>
/// One egg of the level bar: blank until its egg's hatch, then the mark of that hatch's result.
/// </summary>
public class UIEggIndicator : MonoBehaviour
{
    public GameObject HatchedMark;
    public GameObject PerfectMark;
    public GameObject FailedMark;

    bool isHatched;

    public void Init()
    {
        isHatched = false;
        HatchedMark.SetActive(false);
        PerfectMark.SetActive(false);
        FailedMark.SetActive(false);
    }

    public void SetHatched(HatchStatus status)
    {
        isHatched = true;
        HatchedMark.SetActive(status == HatchStatus.NormalHatch);
        PerfectMark.SetActive(status == HatchStatus.PerfectHatch);
        FailedMark.SetActive(status == HatchStatus.Failed);
    }

    public bool IsHatched()
    {
        return isHatched;
    }
}
