/*
 * Lays out one PartyPlate per unlocked unit in a vertical column centred on the canvas. Each
 * plate's refreshDelegate is wired to RefreshPlates, so a change on one plate redraws all of them.
 * Escape returns to the map unless a popup is open.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class PartyScene : MonoBehaviour
{
	[SerializeField]
	private PartyPlate partyPlate;

	private List<PartyPlate> partyPlateList;

	[SerializeField]
	private GameObject partyPlatePrefab;

	[SerializeField]
	private Canvas canvas;

	private float plateGap = -110f;

	private void Start()
	{
		Profile.Singleton.saveScene = "Party";
		this.partyPlateList = new List<PartyPlate>();
		// Centres the column: with 3 units, offset = 2 × -110 × -0.5 = 110, so the plates sit at y
		// 110, 0 and -110.
		float offset = (Profile.Singleton.unitManager.UnlockedUnits.Count - 1) * this.plateGap * -0.5f;
		for (int i = 0; i < Profile.Singleton.unitManager.UnlockedUnits.Count; i++)
		{
			this.DeployPartyPlate(Profile.Singleton.unitManager.UnlockedUnits[i], i, offset);
		}
	}

	private void RefreshPlates()
	{
		foreach (PartyPlate plate in this.partyPlateList)
		{
			plate.Refresh();
		}
	}

	private void DeployPartyPlate(UnitProfile unitProfile, int index, float offset)
	{
		PartyPlate plate = UnityEngine.Object.Instantiate(this.partyPlatePrefab).GetComponent<PartyPlate>();
		plate.Deploy(unitProfile, false);
		plate.refreshDelegate = this.RefreshPlates;
		// Reparenting keeps the world scale, so the local scale is reset afterward to give the
		// plate its prefab size under the canvas.
		plate.transform.parent = this.canvas.transform;
		plate.transform.localScale = Vector3.one;
		plate.index = index;
		KJMath.SetX(plate, 0f);
		KJMath.SetY(plate, this.plateGap * index + offset);
		this.partyPlateList.Add(plate);
	}


	public void OnPressBack()
	{
		KJSingleton<KJCore>.Singleton.Transitioner.FadeToScene("Map");
	}

	private void Update()
	{
		if (KJPopUp.Singleton.IsShowing)
		{
			return;
		}
		if (Input.GetKeyUp(KeyCode.Escape))
		{
			OnPressBack();
		}
	}
}
