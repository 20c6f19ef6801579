using UnityEngine;

/*  HomeHoleSerializableSettings:
	Used for serialization, it only has one field position
	See ComputerScience_Level::Control::setSmallLevel for clearer picture
*/
[System.Serializable]
public class HomeHoleSerializableSettings {	//need to be able to serialize
   /// <summary>
   /// Only a position is stored, because home holes have no size setting.
   /// </summary>
   public Vector3 position;
}
