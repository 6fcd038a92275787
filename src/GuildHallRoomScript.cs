/*
 * Handles the guildhall's add-room buttons: each checks its conditions and the player's gold, then
 * hands the room's cost and build time from GuildHallScript to the YesNoScript construction prompt
 * or shows a message.
 */
using UnityEngine;

public class GuildHallRoomScript : MonoBehaviour {


	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}




	public void AddRoom(int roomNumber)
	{
		// Only the room right after the current heroMax responds; for example with heroMax 3 only
		// room 4 does anything.
		if (roomNumber == GuildHallScript.heroMax + 1) {
			if (GuildHallScript.HeroCount() > 0) {
				if (PlayerData.GoldPieces.IsGreaterThanOrEqualTo (GuildHallScript.roomGoldCost (roomNumber))) {
					// The construction key is the prefix plus the room number, such as
					// "guildHallBedroom4".
					YesNoScript.GetConstructionYesNo ("guildHallBedroom" + roomNumber.ToString (), "Guildhall", GuildHallScript.roomGoldCost (roomNumber), GuildHallScript.roomBuildTime(roomNumber));
				} else {
					MessageScript.ShowMessage ("You do not have enough gold!", 1f);
				}
			} else {
				MessageScript.ShowMessage ("First, you should hire a hero!\nCheck out the local tavern.", 2.5f);
			}
		}
	}

	public void AddTown2Room(int number)
	{
		// Rooms in the second town skip the room-order and hired-hero checks and test only gold.
		if (PlayerData.GoldPieces.IsGreaterThanOrEqualTo (GuildHallScript.town2RoomGoldCost (number))) {
			YesNoScript.GetConstructionYesNo ("town2GuildHallBedroom" + number.ToString (), "Guildhall", GuildHallScript.town2RoomGoldCost (number), GuildHallScript.town2RoomBuildTime(number));
		} else {
			MessageScript.ShowMessage ("You do not have enough gold!", 1f);
		}
	}



}
