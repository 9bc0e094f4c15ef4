/*
 * Builds a chain of numOfRooms + 1 rooms from a seeded generator. Each room rolls an exit
 * direction (top, left or right relative to its facing), turns it into a compass facing, and
 * places the next room's center two room sizes away that way. If that spot already holds a room
 * center, the direction is excluded and the room rolls again. A second collision discards
 * everything, increments pSeed and restarts, so pSeed ends as the seed that produced the map. Each
 * room is instantiated, rotated and given walls sized to roomSize. Its door is linked to the next
 * room and locked, except that the first room's door is opened, and the floor plane grows to cover
 * each room.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using static Classes;

public class MapGenerator
{
	public static int pSeed;
	static System.Random randyJr;
	/// <summary>
	/// Static and shared across calls: GenerateMap clears and refills this same list and returns
	/// it, so a list returned earlier changes on the next call.
	/// </summary>
	static List<RoomClass> roomList = new List<RoomClass>();
	public static List<RoomClass> GenerateMap(int numOfRooms, int seed, Controller controller,int roomSize)
	{
		pSeed = seed;
		var plane = GameObject.Find("Plane").transform;
		var map = GameObject.Find("Map");
		roomList.Clear();
		top:
		randyJr = new System.Random(pSeed);
		//initializations
		for (int i = 0; i <= numOfRooms; i++)
		{
			var temp = new RoomClass();
			roomList.Add(temp);
			temp.roomNumber = i;
			// Starting every slot as no lets GenerateDirection's Except drop no from the choices,
			// so no is never rolled.
			temp.skipThis = new RoomDir[] { RoomDir.no, RoomDir.no, RoomDir.no };
		}
		//generates a set of rooms in all four directions, randomly selecting the right number for each direction
		foreach (var element in roomList)
		{
			start:
			element.direction = GenerateDirection(element.skipThis);
			var temp = new Vector3();
			if (element.roomNumber != 0)
			{
				//Rotates the room around to its right direction depending on where it came from
				switch (element.direction)
				{
					case RoomDir.top:
						// With the cast integers, left adds 1 and right subtracts 1, wrapped by
						// Mathg.mod, so a previous value of 0 turning right becomes mod(-1, 4) =
						// 3.
						element.cardDir = roomList[element.roomNumber - 1].cardDir;
						break;
					case RoomDir.left:
						int temp1 = Mathg.mod((int)(roomList[element.roomNumber - 1].cardDir + 1), 4);
						element.cardDir = (CardDir)temp1;
						break;
					case RoomDir.right:
						int temp2  = Mathg.mod((int)(roomList[element.roomNumber - 1].cardDir - 1), 4);
						element.cardDir = (CardDir)temp2;
						break;
				}
			}
			else
			{
				switch (element.direction)
				{
					case RoomDir.top:
						element.cardDir = CardDir.north;
						break;
					case RoomDir.left:
						element.cardDir = CardDir.west;
						break;
					case RoomDir.right:
						element.cardDir = CardDir.east;
						break;
				}
			}
			//offsets the center of the next room based on its orientation
			switch (element.cardDir)
			{
				case CardDir.north:
					// Centers are spaced roomSize * 2 apart, e.g. 20 units along +z for roomSize
					// 10.
					temp = new Vector3(element.center.x, element.center.y, element.center.z + roomSize*2);
					break;
				case CardDir.west:
					temp = new Vector3(element.center.x - roomSize * 2, element.center.y, element.center.z);
					break;
				case CardDir.south:
					temp = new Vector3(element.center.x, element.center.y, element.center.z - roomSize * 2);
					break;
				case CardDir.east:
					temp = new Vector3(element.center.x + roomSize * 2, element.center.y, element.center.z);
					break;
			}
			// The last room has no successor, so it skips placement and the collision test.
			if (element.roomNumber + 1 <= numOfRooms)
			{
				foreach (var csElement in roomList)
				{
					if (temp == csElement.center)
					{
						// Both retry slots were already used: the map is wiped, objects tagged
						// Room are destroyed and generation restarts from the next seed.
						if (element.skipThis[1] != RoomDir.no)
						{
							pSeed++;
							roomList.Clear();
							var xds = GameObject.FindGameObjectsWithTag("Room");
							foreach (var yur in xds)
							{
								GameObject.Destroy(yur);
							}
							goto top;
						}
						// Records the colliding direction in the first free slot, then rerolls
						// this same room.
						if (element.skipThis[0] != RoomDir.no)
							element.skipThis[1] = element.direction;
						else
							element.skipThis[0] = element.direction;
						goto start;
					}
				}
				roomList[element.roomNumber + 1].center = temp;
			}

			//Instantiates Room
			GameObject room;
			if (element.roomNumber != numOfRooms)
			{
				room = GameObject.Instantiate(Resources.Load("Prefabs/FullRoom", typeof(GameObject))) as GameObject;
				room.transform.position = element.center;
				room.transform.parent = map.transform;
				switch (element.cardDir)
				{
					case CardDir.north:
						// Rotation about Y follows the facing: north 0, west -90, south 180, east
						// 90 degrees.
						room.transform.Rotate(Vector3.up, 0);
						break;
					case CardDir.west:
						room.transform.Rotate(Vector3.up, -90);
						break;
					case CardDir.south:
						room.transform.Rotate(Vector3.up, 180);
						break;
					case CardDir.east:
						room.transform.Rotate(Vector3.up, 90);
						break;
				}
				// The first child is treated as the door; it leads to the next room number and
				// starts locked.
				var doo = room.transform.GetChild(0).gameObject;
				var doorScript = doo.GetComponent<DoorScript>();
				doorScript.Init(controller.dataManager);
				doorScript.roomAfterDoor = element.roomNumber + 1;
				doorScript.Lock(true);

				if (element.roomNumber != 0)
				{
					switch (element.direction)
					{
						case RoomDir.top:
							room.transform.Find("Bottom").gameObject.SetActive(false);
							break;
						case RoomDir.left:
							room.transform.Find("Left").gameObject.SetActive(false);
							break;
						case RoomDir.right:
							room.transform.Find("Right").gameObject.SetActive(false);
							break;
					}
				}
				else
				{
					// Room 0 keeps all its walls, and its door starts open.
					doorScript.Open();
				}
			}
			else
			{
				room = GameObject.Instantiate(Resources.Load("Prefabs/LastRoom", typeof(GameObject))) as GameObject;
				room.transform.position = element.center;
				room.transform.parent = map.transform;
				switch (element.cardDir)
				{
					case CardDir.north:
						room.transform.Rotate(Vector3.up, 0);
						break;
					case CardDir.west:
						room.transform.Rotate(Vector3.up, -90);
						break;
					case CardDir.south:
						room.transform.Rotate(Vector3.up, 180);
						break;
					case CardDir.east:
						room.transform.Rotate(Vector3.up, 90);
						break;
				}
				switch (element.direction)
				{
					case RoomDir.top:
						room.transform.Find("Bottom").gameObject.SetActive(false);
						break;
					case RoomDir.left:
						room.transform.Find("Left").gameObject.SetActive(false);
						break;
					case RoomDir.right:
						room.transform.Find("Right").gameObject.SetActive(false);
						break;
				}
			}
			
			//Adds walls
			var Bottom = room.transform.Find("Bottom");
			// Walls are sized in local space: for roomSize 10 the bottom wall sits at z = -10 and
			// is 21 wide, so it also covers the corners.
			Bottom.localPosition = new Vector3(0, 2, -roomSize);
			Bottom.localScale = new Vector3(roomSize * 2 + 1, 5, 1);

			var Left = room.transform.Find("Left");
			Left.localPosition = new Vector3(-roomSize, 2, 0);
			Left.localScale = new Vector3(1, 5, roomSize * 2 + 1);

			var Right = room.transform.Find("Right");
			Right.localPosition = new Vector3(roomSize, 2, 0);
			Right.localScale = new Vector3(1, 5, roomSize * 2 + 1);

			// For roomSize 10, xPos is 10.5 - 16 / 4 = 6.5. The two 8-wide top segments centred at
			// ±6.5 span 2.5 to 10.5 on each side, leaving a 5-unit gap where the door is placed.
			float xPos = (roomSize + 0.5f) - ((roomSize * 2 + 1) - 5) / 4f;

			if (element.roomNumber != numOfRooms)
			{
				var TopLeft = room.transform.Find("TopLeft");
				TopLeft.localPosition = new Vector3(xPos, 2, roomSize);
				TopLeft.localScale = new Vector3(roomSize - 2, 5, 1);

				var TopRight = room.transform.Find("TopRight");
				TopRight.localPosition = new Vector3(-xPos, 2, roomSize);
				TopRight.localScale = new Vector3(roomSize - 2, 5, 1);

				room.transform.GetChild(0).localPosition = new Vector3(0, 2, roomSize);
			}
			else
			{
				var Top = room.transform.Find("Top");
				Top.localPosition = new Vector3(0, 2, roomSize);
				Top.localScale = new Vector3(roomSize * 2 + 1, 5, 1);
			}

			//Expands floor if Room outside its borders
			while ((Mathf.Abs(element.center.x) + roomSize) / 5 > plane.localScale.x || (Mathf.Abs(element.center.z) + roomSize) / 5 > plane.localScale.z)
			{
				plane.localScale += new Vector3(roomSize, 0, roomSize);
			}
		}
		return roomList;
	}

	//Randomly generates a number between 0 and 3, removing numbers that we got from rerolling too many times. 
	static RoomDir GenerateDirection(RoomDir[] skip)
	{
		// Removes the skipped values from all RoomDir values and picks uniformly among the rest
		// with randyJr, so results depend on pSeed and the number of calls since it was seeded.
		var openDirs = Enum.GetValues(typeof(RoomDir)).Cast<RoomDir>().Except(skip);
		int num = randyJr.Next(openDirs.Count());
		var direction = openDirs.ElementAt(num);
		return direction;
	}

}
