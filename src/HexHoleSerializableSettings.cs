using UnityEngine;

/*	HexHoleSerializableSettings:
	Class with two fields:
	- position
	- size
	It is only used for serialization
	See ComputerScience_Level::Control::setSmallLevel for better understanding
*/
[System.Serializable]
public class HexHoleSerializableSettings {             //need to be able to serialize   
   public Vector3 position;
   /// <summary>
   /// The chosen size sets the collider radius, sprites, capture distance and skull offset in
   /// HexHoleBehaviour.Awake.
   /// </summary>
   public enum HexHoleSize {Simple, Medium, Large};
   public HexHoleSize size;
}
