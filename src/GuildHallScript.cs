/*
 * Tracks which hero occupies each of ten guild hall bedrooms through static slots, and keeps the
 * scene UI in step with them. Rooms 1 and 2 always exist, rooms 3 to 8 open one at a time as
 * heroMax rises, and rooms 9 and 10 open when the two town2 guild halls are built. Placing a hero
 * reparents it under its room's panel and refreshes the "count / capacity" label. Building a room
 * is split in two: addRoom pays and queues construction, then finishAddRoom or finishAddTown2Room
 * raises capacity and restyles the room.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class GuildHallScript : MonoBehaviour
{
    /// <summary>
    /// Highest numbered main-hall bedroom that is built (rooms 1 to 8). It starts at 2 because
    /// rooms 1 and 2 need no construction. It gates rooms 3 to 8 in AddHero, RoomAvailable and
    /// ClickAwayHero.
    /// </summary>
    public static int heroMax = 2;
    /// <summary>
    /// Total capacity shown in the room count label: heroMax plus one for each built town2 guild
    /// hall. It is recomputed only by setHeroMax.
    /// </summary>
    public static int actualHeroMax = 2;
    /// <summary>
    /// Occupant of each bedroom, or null when the room is empty. Every count and lookup in this
    /// class walks these ten fields in order 1 to 10.
    /// </summary>
    public static HeroObject bedroom1Hero;
    public static HeroObject bedroom2Hero;
    public static HeroObject bedroom3Hero;
    public static HeroObject bedroom4Hero;
    public static HeroObject bedroom5Hero;
    public static HeroObject bedroom6Hero;
    public static HeroObject bedroom7Hero;
    public static HeroObject bedroom8Hero;
    public static HeroObject bedroom9Hero;
    public static HeroObject bedroom10Hero;
    /// <summary>
    /// Set by finishAddTown2Room. They open rooms 9 and 10 respectively and each adds one to
    /// actualHeroMax.
    /// </summary>
    public static bool T2GH1Built = false;
    public static bool T2GH2Built = false;

    /// <summary>
    /// Collects occupied rooms in room order 1 to 10, skipping empty ones. For example, heroes in
    /// rooms 2 and 9 give a two-item list with room 2 first.
    /// </summary>
    public static List<HeroObject> HeroList()
    {
        List<HeroObject> returnList = new List<HeroObject>();
        if (bedroom1Hero != null)
        {
            returnList.Add(bedroom1Hero);
        }
        if (bedroom2Hero != null)
        {
            returnList.Add(bedroom2Hero);
        }
        if (bedroom3Hero != null)
        {
            returnList.Add(bedroom3Hero);
        }
        if (bedroom4Hero != null)
        {
            returnList.Add(bedroom4Hero);
        }
        if (bedroom5Hero != null)
        {
            returnList.Add(bedroom5Hero);
        }
        if (bedroom6Hero != null)
        {
            returnList.Add(bedroom6Hero);
        }
        if (bedroom7Hero != null)
        {
            returnList.Add(bedroom7Hero);
        }
        if (bedroom8Hero != null)
        {
            returnList.Add(bedroom8Hero);
        }
        if (bedroom9Hero != null)
        {
            returnList.Add(bedroom9Hero);
        }
        if (bedroom10Hero != null)
        {
            returnList.Add(bedroom10Hero);
        }
        return returnList;
    }

    /// <summary>
    /// Counts the same non-null slots that setRoomCount counts, but returns the number instead of
    /// writing it to the label.
    /// </summary>
    public static int HeroCount()
    {
        int ret = 0;
        if (bedroom1Hero != null)
        {
            ret++;
        }
        if (bedroom2Hero != null)
        {
            ret++;
        }
        if (bedroom3Hero != null)
        {
            ret++;
        }
        if (bedroom4Hero != null)
        {
            ret++;
        }
        if (bedroom5Hero != null)
        {
            ret++;
        }
        if (bedroom6Hero != null)
        {
            ret++;
        }
        if (bedroom7Hero != null)
        {
            ret++;
        }
        if (bedroom8Hero != null)
        {
            ret++;
        }
        if (bedroom9Hero != null)
        {
            ret++;
        }
        if (bedroom10Hero != null)
        {
            ret++;
        }

        return ret;
    }

    /// <summary>
    /// Places a hero in a chosen room and stores loc as its location unchanged. Rooms 1, 2, 9 and
    /// 10 are filled without any capacity check. Rooms 3 to 8 are filled only when roomNumber is no
    /// more than heroMax. Any other number changes nothing. Unlike the one-argument overload, this
    /// one does not copy the panel's scale onto the hero.
    /// </summary>
    public static void AddHero(HeroObject hero, int roomNumber, string loc)
    {
        if (roomNumber == 1)
        {
            // Rooms 1 and 2 have their panels found directly by name. The other rooms find a
            // parent room object first and then its "bedroomPanel" child.
            hero.transform.SetParent(GameObject.Find("bedroomPanel1").transform, false);
            hero.location = loc;
            hero.bedroomNumber = 1;
            hero.bedroomPanel = GameObject.Find("bedroomPanel1").gameObject;
            // The label used for the hero's button is the Text under the first Button found
            // beneath the bedroom panel.
            hero.buttonText = GameObject.Find("bedroomPanel1").gameObject.transform.GetComponentInChildren<Button>().gameObject.transform.GetComponentInChildren<Text>();
            bedroom1Hero = hero;
            hero.AddSkillButton();
            setRoomCount();
        }
        else if (roomNumber == 2)
        {
            hero.transform.SetParent(GameObject.Find("bedroomPanel2").transform, false);
            hero.location = loc;
            hero.bedroomNumber = 2;
            hero.bedroomPanel = GameObject.Find("bedroomPanel2").gameObject;
            hero.buttonText = GameObject.Find("bedroomPanel2").gameObject.transform.GetComponentInChildren<Button>().gameObject.transform.GetComponentInChildren<Text>();
            bedroom2Hero = hero;
            hero.AddSkillButton();
            setRoomCount();
        } else if (roomNumber == 9)
        {
            hero.bedroomPanel = GameObject.Find("town2Guildhall1").transform.FindChild("bedroomPanel").gameObject;
            hero.transform.SetParent(hero.bedroomPanel.transform, false);
            hero.location = loc;
            hero.bedroomNumber = 9;
            hero.buttonText = hero.bedroomPanel.gameObject.transform.GetComponentInChildren<Button>().gameObject.transform.GetComponentInChildren<Text>();
            bedroom9Hero = hero;
            hero.AddSkillButton();
            setRoomCount();
        }
        else if(roomNumber == 10)
        {
            hero.bedroomPanel = GameObject.Find("town2Guildhall2").transform.FindChild("bedroomPanel").gameObject;
            hero.transform.SetParent(hero.bedroomPanel.transform, false);
            hero.location = loc;
            hero.bedroomNumber = 10;
            hero.buttonText = hero.bedroomPanel.gameObject.transform.GetComponentInChildren<Button>().gameObject.transform.GetComponentInChildren<Text>();
            bedroom10Hero = hero;
            hero.AddSkillButton();
            setRoomCount();
        }
        else if (roomNumber <= heroMax)
        {
            hero.location = loc;
            hero.bedroomNumber = roomNumber;
            hero.bedroomPanel = GameObject.Find("guildHallBedroom" + roomNumber).transform.FindChild("bedroomPanel").gameObject;
            hero.transform.SetParent(hero.bedroomPanel.transform, false);
            hero.buttonText = hero.bedroomPanel.gameObject.transform.GetComponentInChildren<Button>().gameObject.transform.GetComponentInChildren<Text>();
            hero.AddSkillButton();
            if (roomNumber == 3)
            {
                bedroom3Hero = hero;
            } else if (roomNumber == 4)
            {
                bedroom4Hero = hero;
            } else if (roomNumber == 5)
            {
                bedroom5Hero = hero;
            } else if (roomNumber == 6)
            {
                bedroom6Hero = hero;
            } else if (roomNumber == 7)
            {
                bedroom7Hero = hero;
            } else if (roomNumber == 8)
            {
                bedroom8Hero = hero;
            }
            setRoomCount();
        }
    }

    /// <summary>
    /// Fills the first empty room in the order 1, 2, 3 to 8, 9, 10. It returns false, with the hero
    /// untouched, when every open room is taken. Rooms 3 to 8 are skipped unless heroMax has
    /// reached them, and rooms 9 and 10 are skipped unless their town2 hall is built. The slot
    /// order matches RoomAvailable, so a true result there means this call will succeed.
    /// </summary>
    public static bool AddHero(HeroObject hero)
    {
        if (bedroom1Hero == null)
        {
            hero.transform.SetParent(GameObject.Find("bedroomPanel1").transform, false);
            hero.setLocation("Guildhall 1");
            hero.bedroomNumber = 1;
            hero.bedroomPanel = GameObject.Find("bedroomPanel1").gameObject;
            hero.buttonText = GameObject.Find("bedroomPanel1").gameObject.transform.GetComponentInChildren<Button>().gameObject.transform.GetComponentInChildren<Text>();
            bedroom1Hero = hero;
            // The hero takes the panel's local scale after being reparented with
            // worldPositionStays false.
            hero.transform.localScale = hero.bedroomPanel.transform.localScale;
            hero.AddSkillButton();
            setRoomCount();
            return true;
        }
        else if (bedroom2Hero == null)
        {
            hero.transform.SetParent(GameObject.Find("bedroomPanel2").transform, false);
            hero.setLocation("Guildhall 2");
            hero.bedroomNumber = 2;
            hero.bedroomPanel = GameObject.Find("bedroomPanel2").gameObject;
            hero.buttonText = GameObject.Find("bedroomPanel2").gameObject.transform.GetComponentInChildren<Button>().gameObject.transform.GetComponentInChildren<Text>();
            bedroom2Hero = hero;
            hero.transform.localScale = hero.bedroomPanel.transform.localScale;
            hero.AddSkillButton();
            setRoomCount();
            return true;
        }
        else if (bedroom3Hero == null && heroMax >= 3)
        {
            hero.bedroomPanel = GameObject.Find("guildHallBedroom3").transform.FindChild("bedroomPanel").gameObject;
            hero.transform.SetParent(hero.bedroomPanel.transform, false);
            hero.setLocation("Guildhall 3");
            hero.bedroomNumber = 3;
            hero.buttonText = hero.bedroomPanel.gameObject.transform.GetComponentInChildren<Button>().gameObject.transform.GetComponentInChildren<Text>();
            bedroom3Hero = hero;
            hero.transform.localScale = hero.bedroomPanel.transform.localScale;
            hero.AddSkillButton();
            setRoomCount();
            return true;
        }
        else if (bedroom4Hero == null && heroMax >= 4)
        {
            hero.bedroomPanel = GameObject.Find("guildHallBedroom4").transform.FindChild("bedroomPanel").gameObject;
            hero.transform.SetParent(hero.bedroomPanel.transform, false);
            hero.setLocation("Guildhall 4");
            hero.bedroomNumber = 4;
            hero.buttonText = hero.bedroomPanel.gameObject.transform.GetComponentInChildren<Button>().gameObject.transform.GetComponentInChildren<Text>();
            bedroom4Hero = hero;
            hero.transform.localScale = hero.bedroomPanel.transform.localScale;
            hero.AddSkillButton();
            setRoomCount();
            return true;
        }
        else if (bedroom5Hero == null && heroMax >= 5)
        {
            hero.bedroomPanel = GameObject.Find("guildHallBedroom5").transform.FindChild("bedroomPanel").gameObject;
            hero.transform.SetParent(hero.bedroomPanel.transform, false);
            hero.setLocation("Guildhall 5");
            hero.bedroomNumber = 5;
            hero.buttonText = hero.bedroomPanel.gameObject.transform.GetComponentInChildren<Button>().gameObject.transform.GetComponentInChildren<Text>();
            bedroom5Hero = hero;
            hero.transform.localScale = hero.bedroomPanel.transform.localScale;
            hero.AddSkillButton();
            setRoomCount();
            return true;
        }
        else if (bedroom6Hero == null && heroMax >= 6)
        {
            hero.bedroomPanel = GameObject.Find("guildHallBedroom6").transform.FindChild("bedroomPanel").gameObject;
            hero.transform.SetParent(hero.bedroomPanel.transform, false);
            hero.setLocation("Guildhall 6");
            hero.bedroomNumber = 6;
            hero.buttonText = hero.bedroomPanel.gameObject.transform.GetComponentInChildren<Button>().gameObject.transform.GetComponentInChildren<Text>();
            bedroom6Hero = hero;
            hero.transform.localScale = hero.bedroomPanel.transform.localScale;
            hero.AddSkillButton();
            setRoomCount();
            return true;
        }
        else if (bedroom7Hero == null && heroMax >= 7)
        {
            hero.bedroomPanel = GameObject.Find("guildHallBedroom7").transform.FindChild("bedroomPanel").gameObject;
            hero.transform.SetParent(hero.bedroomPanel.transform, false);
            hero.setLocation("Guildhall 7");
            hero.bedroomNumber = 7;
            hero.buttonText = hero.bedroomPanel.gameObject.transform.GetComponentInChildren<Button>().gameObject.transform.GetComponentInChildren<Text>();
            bedroom7Hero = hero;
            hero.transform.localScale = hero.bedroomPanel.transform.localScale;
            hero.AddSkillButton();
            setRoomCount();
            return true;
        }
        else if (bedroom8Hero == null && heroMax >= 8)
        {
            hero.bedroomPanel = GameObject.Find("guildHallBedroom8").transform.FindChild("bedroomPanel").gameObject;
            hero.transform.SetParent(hero.bedroomPanel.transform, false);
            hero.setLocation("Guildhall 8");
            hero.bedroomNumber = 8;
            hero.buttonText = hero.bedroomPanel.gameObject.transform.GetComponentInChildren<Button>().gameObject.transform.GetComponentInChildren<Text>();
            bedroom8Hero = hero;
            hero.transform.localScale = hero.bedroomPanel.transform.localScale;
            hero.AddSkillButton();
            setRoomCount();
            return true;
        }
        else if (T2GH1Built && bedroom9Hero == null)
        {
            hero.bedroomPanel = GameObject.Find("town2Guildhall1").transform.FindChild("bedroomPanel").gameObject;
            hero.transform.SetParent(hero.bedroomPanel.transform, false);
            hero.setLocation("Guildhall 9");
            hero.bedroomNumber = 9;
            hero.buttonText = hero.bedroomPanel.gameObject.transform.GetComponentInChildren<Button>().gameObject.transform.GetComponentInChildren<Text>();
            bedroom9Hero = hero;
            hero.transform.localScale = hero.bedroomPanel.transform.localScale;
            hero.AddSkillButton();
            setRoomCount();
            return true;
        }
        else if (T2GH2Built && bedroom10Hero == null)
        {
            hero.bedroomPanel = GameObject.Find("town2Guildhall2").transform.FindChild("bedroomPanel").gameObject;
            hero.transform.SetParent(hero.bedroomPanel.transform, false);
            hero.setLocation("Guildhall 10");
            hero.bedroomNumber = 10;
            hero.buttonText = hero.bedroomPanel.gameObject.transform.GetComponentInChildren<Button>().gameObject.transform.GetComponentInChildren<Text>();
            bedroom10Hero = hero;
            hero.transform.localScale = hero.bedroomPanel.transform.localScale;
            hero.AddSkillButton();
            setRoomCount();
            return true;
        }
        return false;
    }

    public static float town2RoomBuildTime(int roomNumber)
    {
        // The initial value is overwritten by both branches. Room 1 takes 86400 and every other
        // number takes 259200, three times as long.
        float seconds = 259200;
        if (roomNumber == 1)
        {
            seconds = 86400;
        }
        else
        {
            seconds = 259200;
        }
        return seconds;
    }

    /// <summary>
    /// Returns the construction time for main-hall rooms 3 to 8 and feeds it to
    /// PlayerData.AddConstruction. Worked values: room 4 is 60 × 240 = 14400, room 6 is 60 × 1440 =
    /// 86400, and room 8 is 60 × 1440 × 7 = 604800. Any other number falls back to 30.
    /// </summary>
    public static float roomBuildTime(int roomNumber)
    {
        float seconds = 30;
        switch (roomNumber)
        {
            case 3: seconds = 60; break;
            case 4: seconds = 60 * 240; break;
            case 5: seconds = 60 * 480; break;
            case 6: seconds = 60 * 1440; break;
            case 7: seconds = 60 * 1440 * 3; break;
            case 8: seconds = 60 * 1440 * 7; break;
            default: seconds = 30; break;
        }
        return seconds;
    }

    /// <summary>
    /// Room 1 costs 1000000000. Any other number costs that same amount after MultiplyBy(100f) on a
    /// fresh instance.
    /// </summary>
    public static IdleNumber town2RoomGoldCost(int roomNumber)
    {
        if (roomNumber == 1)
        {
            return new IdleNumber(1000000000);
        }
        else
        {
            IdleNumber num = new IdleNumber(1000000000);
            num.MultiplyBy(100f);
            return num;
        }
    }

    /// <summary>
    /// Rooms 4 to 8 set their cost through a threeDigitValues list rather than the constructor.
    /// Rooms 1, 2 and numbers above 8 cost IdleNumber(0).
    /// </summary>
    public static IdleNumber roomGoldCost(int roomNumber)
    {
        if (roomNumber == 3)
        {
            return new IdleNumber(200);
        }
        else if (roomNumber == 4)
        {
            return new IdleNumber(0) { threeDigitValues = new List<int>() { 0, 10 } };
        }
        else if (roomNumber == 5)
        {
            return new IdleNumber(0) { threeDigitValues = new List<int>() { 0, 100 } };
        }
        else if (roomNumber == 6)
        {
            return new IdleNumber(0) { threeDigitValues = new List<int>() { 0, 0, 1 } };
        }
        else if (roomNumber == 7)
        {
            return new IdleNumber(0) { threeDigitValues = new List<int>() { 0, 0, 100 } };
        }
        else if (roomNumber == 8)
        {
            return new IdleNumber(0) { threeDigitValues = new List<int>() { 0, 0, 0, 10 } };
        }
        return new IdleNumber(0);

    }

    /// <summary>
    /// Starts building the next main-hall room. Only roomNumber equal to heroMax + 1 is accepted,
    /// so rooms must be bought in order. heroMax is not changed here; it rises in finishAddRoom.
    /// </summary>
    public void addRoom(int roomNumber)
    {
        if (roomNumber == heroMax + 1)
        {
            if (PlayerData.GoldPieces.IsGreaterThanOrEqualTo(roomGoldCost(roomNumber)))
            {
                // Gold is checked first but subtracted only after AddConstruction reports success.
                // A refused construction therefore costs nothing and leaves the add button in
                // place.
                bool constrAdded = PlayerData.AddConstruction("guildHallBedroom" + roomNumber, roomBuildTime(roomNumber));
                if (constrAdded)
                {
                    string roomName = "guildHallBedroom" + roomNumber;
                    GameObject room = GameObject.Find(roomName).gameObject;
                    Destroy(room.transform.Find("buttonAddRoom").gameObject);
                    // The panel turns fully transparent (alpha 0) while the room is under
                    // construction.
                    room.transform.Find("bedroomPanel").transform.GetComponent<Image>().color = new Color(1, 1, 1, 0);
                    PlayerData.GoldPieces.SubtractNumber(roomGoldCost(roomNumber));
                }
            }
            else
            {
                MessageScript.ShowMessage("You do not have enough gold!", 1f);
            }
        }
    }

    /// <summary>
    /// Completes a main-hall room: it removes the add button if it is still there, shows the room
    /// background and raises heroMax to roomNumber. It also runs when saved rooms are restored by
    /// setBuilding.
    /// </summary>
    public static void finishAddRoom(int roomNumber)
    {
        string roomName = "guildHallBedroom" + roomNumber;
        string nextRoomName = "guildHallBedroom" + (roomNumber + 1);
        GameObject room = GameObject.Find(roomName).gameObject;
        if (room.transform.Find("buttonAddRoom") != null)
        {
            Destroy(room.transform.Find("buttonAddRoom").gameObject);
        }
        room.transform.Find("bedroomPanel").transform.GetComponent<Image>().color = new Color(1, 1, 1, 0);
        room.transform.GetComponent<Image>().color = new Color(1, 1, 1, 1);
        heroMax = roomNumber;
        // setHeroMax must run before setRoomCount, because the label shows actualHeroMax and would
        // otherwise display the old capacity.
        setHeroMax();
        setRoomCount();
        // Rooms 3 to 7 restyle the next room's add button so it looks purchasable. Room 8 is the
        // last main-hall room, so it has no next room to find.
        if (roomNumber < 8)
        {
            GameObject nextRoom = GameObject.Find(nextRoomName).gameObject;
            nextRoom.transform.Find("buttonAddRoom").transform.GetComponent<Image>().color = new Color(1, 1, 1, 0.5f);
            nextRoom.transform.Find("buttonAddRoom").transform.Find("Text").transform.GetComponent<Text>().color = new Color(1, 1, 0, 1);
            nextRoom.transform.Find("buttonAddRoom").transform.Find("Text (1)").transform.GetComponent<Text>().color = new Color(1, 1, 1, 1);
        }
    }

    /// <summary>
    /// Example: heroMax 8 with both town2 halls built gives 8 + 1 + 1 = 10.
    /// </summary>
    public static void setHeroMax()
    {
        actualHeroMax = heroMax;
        if (T2GH1Built)
        {
            actualHeroMax++;
        }
        if (T2GH2Built)
        {
            actualHeroMax++;
        }
    }

    /// <summary>
    /// Completes town2 hall 1 or 2 the same way finishAddRoom does for main-hall rooms, but its
    /// button is named "buttonUpgrade". It sets the built flag and recomputes capacity. Hall 1 maps
    /// to bedroom 9 and hall 2 to bedroom 10.
    /// </summary>
    public static void finishAddTown2Room(int roomNumber)
    {
        string roomName = "town2Guildhall" + roomNumber;
        GameObject room = GameObject.Find(roomName).gameObject;
        if (room.transform.Find("buttonUpgrade") != null)
        {
            Destroy(room.transform.Find("buttonUpgrade").gameObject);
        }
        room.transform.Find("bedroomPanel").transform.GetComponent<Image>().color = new Color(1, 1, 1, 0);
        room.transform.GetComponent<Image>().color = new Color(1, 1, 1, 1);
        if (roomNumber == 1)
        {
            T2GH1Built = true;
        } else if (roomNumber == 2)
        {
            T2GH2Built = true;
        }
        setHeroMax();
        setRoomCount();
    }

    /// <summary>
    /// Writes "occupied / capacity" to the scene's textRoomCount label, for example "3 / 4" when
    /// heroMax is 4 with no town2 halls. It is called after every placement and capacity change.
    /// </summary>
    public static void setRoomCount()
    {
        int count = 0;
        if (bedroom1Hero != null)
        {
            count++;
        }
        if (bedroom2Hero != null)
        {
            count++;
        }
        if (bedroom3Hero != null)
        {
            count++;
        }
        if (bedroom4Hero != null)
        {
            count++;
        }
        if (bedroom5Hero != null)
        {
            count++;
        }
        if (bedroom6Hero != null)
        {
            count++;
        }
        if (bedroom7Hero != null)
        {
            count++;
        }
        if (bedroom8Hero != null)
        {
            count++;
        }
        if (bedroom9Hero != null)
        {
            count++;
        }
        if (bedroom10Hero != null)
        {
            count++;
        }
        GameObject.Find("textRoomCount").transform.GetComponent<Text>().text = "" + count + " / " + actualHeroMax;

    }

    /// <summary>
    /// Restores the built rooms in the scene from the saved heroMax and town2 flags.
    /// </summary>
    public static void setBuilding()
    {
        // The bound is copied before the loop because finishAddRoom assigns heroMax = i. Using
        // heroMax directly would end the loop after its first pass. With the default heroMax of 2
        // the loop does not run.
        int builtMax = heroMax;
        for (int i = 3; i <= builtMax; i++)
        {
            finishAddRoom(i);
        }
        if (T2GH1Built)
        {
            finishAddTown2Room(1);
        }
        if (T2GH2Built)
        {
            finishAddTown2Room(2);
        }
        setHeroMax();
    }

    /// <summary>
    /// Mirrors the slot order and gates of AddHero(hero) without placing anything. It returns true
    /// if at least one open room is empty.
    /// </summary>
    public bool RoomAvailable()
    {
        if (bedroom1Hero == null)
        {
            return true;
        }
        else if (bedroom2Hero == null)
        {
            return true;
        }
        else if (heroMax >= 3 && bedroom3Hero == null)
        {
            return true;
        }
        else if (heroMax >= 4 && bedroom4Hero == null)
        {
            return true;
        }
        else if (heroMax >= 5 && bedroom5Hero == null)
        {
            return true;
        }
        else if (heroMax >= 6 && bedroom6Hero == null)
        {
            return true;
        }
        else if (heroMax >= 7 && bedroom7Hero == null)
        {
            return true;
        }
        else if (heroMax >= 8 && bedroom8Hero == null)
        {
            return true;
        }
        else if (T2GH1Built && bedroom9Hero == null)
        {
            return true;
        }
        else if (T2GH2Built && bedroom10Hero == null)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Opens the hero popup for the occupant of a room. Nothing happens while a hero or quest popup
    /// is already open, when the room is a main-hall room beyond heroMax, or when the room is
    /// empty.
    /// </summary>
    public void ClickAwayHero(int roomNumber)
    {
        if (!HeroObject.popupOpen && !QuestPopupScript.PopupOpen && (roomNumber <= heroMax || roomNumber == 9 || roomNumber == 10))
        {
            HeroObject hero = null;
            if (roomNumber == 1)
            {
                hero = bedroom1Hero;
            } else if (roomNumber == 2)
            {
                hero = bedroom2Hero;
            } else if (roomNumber == 3)
            {
                hero = bedroom3Hero;
            } else if (roomNumber == 4)
            {
                hero = bedroom4Hero;
            } else if (roomNumber == 5)
            {
                hero = bedroom5Hero;
            } else if (roomNumber == 6)
            {
                hero = bedroom6Hero;
            } else if (roomNumber == 7)
            {
                hero = bedroom7Hero;
            } else if (roomNumber == 8)
            {
                hero = bedroom8Hero;
            } else if (roomNumber == 9)
            {
                hero = bedroom9Hero;
            }
            else if (roomNumber == 10)
            {
                hero = bedroom10Hero;
            }
            if (hero != null)
            {
                // The flag is set before the popup is created, so further clicks are ignored until
                // it is cleared.
                HeroObject.popupOpen = true;
                GameObject popup = (GameObject)Instantiate(Resources.Load("HeroPopupPrefab"));
                popup.tag = "HeroPopup";
                popup.transform.SetParent(GameObject.Find("MainGameCanvas").transform, false);
                // The popup is parented to MainGameCanvas, then moved to the world position of the
                // heroPopupPanel marker.
                popup.transform.position = GameObject.Find("heroPopupPanel").transform.position;
                HeroPopupScript hps = popup.GetComponent<HeroPopupScript>();
                hps.heroObject = hero;
                hps.SetData();
            }
        }
    }

	// Use this for initialization
	void Start ()
    {

    }
	
	// Update is called once per frame
	void Update ()
    {
    }

}
