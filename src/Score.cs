/*
 * XML-serialized score state: current score, running total and current task value.
 */
using UnityEngine;
using System.Xml.Serialization;

public class Score{
	
	[XmlAttribute("currentScore")]
	public int currentScore;
	
	[XmlAttribute("totalScore")]
	public int totalScore;
	
	[XmlAttribute("currentTask")]
	public int currentTask;
}
