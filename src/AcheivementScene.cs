/*
 * Builds the achievement screen. At start it creates one prefab copy for each achievement entry in
 * the achievement manager's pool, parents it under holder and lays the copies out in columns of
 * five. Back, or the Escape key while no popup is showing, fades to the Map scene.
 */
using UnityEngine;
using System.Collections.Generic;

public class AcheivementScene : MonoBehaviour {

	[SerializeField] Achievement prefab;
	[SerializeField] Transform holder;
	List<Achievement> achievementList;

	private const float GAP_Y = -100;
	private const float OFFSET_Y = 150;
	private const float GAP_X = 275;
	private const float OFFSET_X = -400;
	private const int MAX_PER_COLUMN = 5;

	void Start () {
		Init ();
	}

	void Init(){
		achievementList = new List<Achievement> ();

		int i = 0;
		foreach(AchievementData data in KJSingleton<AchievementManager>.Singleton.sonnyAchievementController.Pool.achievement.Values) {
			int multiple = i / MAX_PER_COLUMN;
			
			Achievement achievement = GameObject.Instantiate(prefab);
			achievement.Deploy(data);
			achievement.transform.SetParent(holder,false);

			// Column is i / 5 and row is i % 5. For example, i = 7 gives x = -400 + 1 * 275 = -125
			// and y = 150 + 2 * -100 = -50, so entries fill downward and then move one column
			// right.
			achievement.transform.localPosition = new Vector2(OFFSET_X+ (multiple* GAP_X),OFFSET_Y + (i%MAX_PER_COLUMN)*GAP_Y);
			achievementList.Add(achievement);

			i++;

			if(data.isCompleted)
				Debug.Log(" found Complte");

		}
	}

	public void Back(){
		KJSingleton<KJCore>.Singleton.FadeToScene("Map");
	}

	void Update () {
		if(KJPopUp.Singleton.IsShowing) {
			return;
		}
		

		if(Input.GetKeyUp(KeyCode.Escape)) {
			Back();
		}
	}

}
