/// <summary>
/// Turns the first-win-of-the-day text and the optional backResponsive transform on together when
/// UpdateState gets true, and hides both when it gets false.
/// </summary>
internal class ZGDfiMenuDayFirstWinControl : UnityEngine.MonoBehaviour
{
	public UnityEngine.Transform backResponsive;

	private ZGDfiLabel _lblText;

	public void Start()
	{
	}

	public void UpdateState(bool isDayFirstWin)
	{
		bool flag = true;
		UnityEngine.Transform transform = base.transform.Find("lbl_day_first_win/lbl_text");
		transform.gameObject.SetActive(isDayFirstWin == flag);
		if (backResponsive != null)
		{
			backResponsive.gameObject.SetActive(isDayFirstWin == flag);
		}
	}
}
