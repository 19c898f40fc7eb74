/*
 * Serializable shapes for a named level's score and stars, plus their list.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class LevelData
{
	public string name;
	public int ID;
	public double score;
	public int stars;
}

[Serializable]
public class LevelDataList{
	public List<LevelData> scores;
}
