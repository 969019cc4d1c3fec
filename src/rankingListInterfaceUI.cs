/*
 * Drives a ranking screen. Awake wires the back, left and right buttons, and Start plays a
 * squash-and-restore scale tween on the content, fills the current role's name, rank and score
 * labels, and builds one grid row per entry in Global.TenRoles. The left and right buttons page
 * the grid by moving a SpringPanel target in 840-unit steps.
 */
using UnityEngine;
using System.Collections.Generic;

public class rankingListInterfaceUI : MonoBehaviour
{
		public Transform ContentTransform;
		public GameObject BackBtn;
		public GameObject LeftBtn;
		public GameObject RightBtn;
		public GameObject GridPanel;

		/// <summary>
		/// Taken from GridPanel in Awake. The paging buttons move its target, and enabling it
		/// animates the panel there.
		/// </summary>
		private SpringPanel gridSpringPanel;

		public UIInput[] itemRankings1;

		public GameObject RankingPrefab;

		public UIGrid MUiGrid;

		private Transform RankingTransform;

		public UILabel[]Labels;
		
		void Awake()
		{
				RankingTransform = MUiGrid.transform;
				gridSpringPanel = GridPanel.GetComponent<SpringPanel> ();

				UIEventListener.Get(BackBtn).onClick = BtnBack;
				UIEventListener.Get(LeftBtn).onClick = BtnLeft;
				UIEventListener.Get(RightBtn).onClick = BtnRight;
		}

		void Start()
		{
			GameObject contentObj = ContentTransform.gameObject;
		    // The content first shrinks to almost zero width in 0.2 s. When that finishes, the
		    // callback scales it back to full size.
		    TweenScale ts = TweenScale.Begin(contentObj, 0.2f, new Vector3(0.01f, 1f, 1f));
            ts.onFinished += delegate
             {
		           TweenScale.Begin(contentObj, 0.2f, Vector3.one);
             };

            SetLabels();
			InitializePrefab();
		}

		void BtnBack(GameObject backBtn)
		{
				AudioController.Play("24001");
				Application.LoadLevelAsync("015systemInterface");
		}

		void BtnLeft(GameObject leftBtn)
		{
				AudioController.Play("24001");
				// Allowed targets are 0, -840 and -1680, which makes three pages. Left moves only
				// from 0 or -840, so -1680 is the last page.
				if(gridSpringPanel.target.x <= 0 && gridSpringPanel.target.x > -1680)
				{
						gridSpringPanel.target = new Vector3 ((gridSpringPanel.target.x - 840), gridSpringPanel.target.y, gridSpringPanel.target.z);
						gridSpringPanel.enabled = true;
				}
		}

		void BtnRight(GameObject rightBtn)
		{
				AudioController.Play("24001");
				// Moves back toward 0. From -840 the target becomes 0, and at 0 it does not move.
				if(gridSpringPanel.target.x < 0 && gridSpringPanel.target.x >= -1680)
				{
						gridSpringPanel.target = new Vector3((gridSpringPanel.target.x + 840), gridSpringPanel.target.y, gridSpringPanel.target.z);
						gridSpringPanel.enabled = true;
        }
		}

		void normalRanking()
		{
				int i = 0;
				foreach (KeyValuePair<string,Role> kv in Global.TenRoles) 
				{
						itemRankings1[i].text = kv.Value.name;
						i++;
						// Stops after the fifth name, so at most five inputs are filled.
						// itemRankings1 needs at least that many entries.
						if(i > 4) {		
								break;
						}
				}
				}

		void InitializePrefab()
		{
				foreach (Role role in Global.TenRoles.Values) {
						GameObject rankingItem = Instantiate(RankingPrefab) as GameObject;

						string itemName=role.rankings.ToString();
				      	// Pads single-digit ranks, so rank 3 is named "03" and sorts as text
				      	// before "12".
				      	if(role.rankings<10)
					 			itemName="0"+itemName;
				 	   rankingItem.name = itemName;
						rankingItem.transform.parent = RankingTransform;
						rankingItem.transform.localPosition = Vector3.zero;
						rankingItem.transform.localScale = Vector3.one;
						
						rankingItem.GetComponent<RankingManager>().SetRoleConfig(role);
				}

				// Asks the grid to lay out the new children.
				MUiGrid.repositionNow = true;	
		}

		void SetLabels()
		{
                Labels[0].text = Global.CurrentRole.name;
                Labels[1].text = "当前排名: " + Global.returnRoleRanking(Global.CurrentRole._id);
                Labels[2].text = "当前积分: " + Global.CurrentRole.Score;
		}
}
