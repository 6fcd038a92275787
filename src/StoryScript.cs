using UnityEngine;

/// <summary>
/// On the boss kill animation; QuestScript sets which tavern's story the beaten boss belongs to
/// (1 or 2).
/// </summary>
public class StoryScript : MonoBehaviour {

	public int tavernIndex;
}
