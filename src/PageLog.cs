/*
 * Plain data holder for a page-change record sent by Logment.setPageGoto.
 */
using UnityEngine;

public class PageLog  {
	public int type;
	public string OriPage;
	public string GoalPage;
	public string remark;
}
