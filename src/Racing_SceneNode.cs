/*
 * Extends the scene snapshot with the car's part ids so one saved file holds both the program and
 * the build. The SerializationInfo constructor and GetObjectData read and write the same six keys
 * after the base data, so a key added to one must be added to the other.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using ElraVex;
using UnityEngine;
using UnityEngine.SceneManagement;

[System.Serializable]
public class Racing_SceneNode : TA_SceneNode
{
	public int Chassis;

	public List<int> Shoe;

	public int Body;

	public int Engine;

	public int Turbine;

	public int Transmission;

	/// <summary>
	/// Lets deserializers create an empty node before filling its fields.
	/// </summary>
	public Racing_SceneNode()
	{
	}

	public Racing_SceneNode(SerializationInfo info, StreamingContext context)
		: base(info, context)
	{
		Chassis = (int)info.GetValue("Chassis", typeof(int));
		Shoe = (List<int>)info.GetValue("Shoe", typeof(List<int>));
		Body = (int)info.GetValue("Body", typeof(int));
		Engine = (int)info.GetValue("Engine", typeof(int));
		Turbine = (int)info.GetValue("Turbine", typeof(int));
		Transmission = (int)info.GetValue("Transmission", typeof(int));
	}

	public Racing_SceneNode(GameObject root)
		: base(root)
	{
	}

	public override void GetObjectData(SerializationInfo info, StreamingContext context)
	{
		base.GetObjectData(info, context);
		info.AddValue("Chassis", Chassis);
		info.AddValue("Shoe", Shoe);
		info.AddValue("Body", Body);
		info.AddValue("Engine", Engine);
		info.AddValue("Turbine", Turbine);
		info.AddValue("Transmission", Transmission);
	}
}
