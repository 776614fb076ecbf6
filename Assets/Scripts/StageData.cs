/*
 * A singleton holding each stage's maximum affection points, indexed by stage number.
 */
using UnityEngine;
using System.Collections.Generic;

public class StageData : SingletonMonoBehaviour<StageData> {
	
	//なつきポイントリスト
	private List<int> stageNatsukiMaxList = new List<int>()
	{
		15000,		//0
		15000,		//1
		15000,		//2
		15000,		//3
		15000,		//4
		15000,		//5
		15000,		//6
	};

	void Awake() {
		if(CheckInstance()) DontDestroyOnLoad(gameObject);
	}

	// Use this for initialization
	void Start () {
		
	}
	public int getStageNatsukiMax (int stageno)
	{
		// Valid stages are 0 to 6; other indices throw ArgumentOutOfRangeException. MainManager
		// avoids this for non-negative numbers by taking stageNo % stageMax.
		return stageNatsukiMaxList[stageno];
	}
}
