/*
 * Lays out a chain of square rooms on a grid, where each room sits two roomSize away from the
 * previous one, in the direction that room faces. For each room it rolls a turn (straight, left or
 * right) with a seeded System.Random and derives a compass heading. If the next spot is taken, it
 * rerolls up to twice, and after that it restarts the whole map with the seed plus one. It then
 * instantiates a room prefab, rotates it to the heading, opens the wall toward the previous room,
 * sizes its walls to roomSize, and grows the shared Plane to cover the layout.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using System;
using static Classes;
public class TestMapGenerator
{
    /// <summary>
    /// Retries increment this value, so after a call it can differ from the seed argument; it holds
    /// the seed that produced the final layout.
    /// </summary>
    public static int pSeed;
    static System.Random randyJr;
    /// <summary>
    /// Every call clears and refills this one list and returns it, so a caller's reference is
    /// overwritten by the next call.
    /// </summary>
    static List<RoomClass> roomList = new List<RoomClass>();
    public static List<RoomClass> GenerateMap(int numOfRooms, int seed, int roomSize) {
        pSeed = seed;
        Transform planeTransform = GameObject.Find("Plane").transform;
        GameObject map = GameObject.Find("Map");
        roomList.Clear();
        GenerateAgain:
        randyJr = new System.Random(pSeed);
        // The inclusive bound creates numOfRooms + 1 rooms, numbered 0 to numOfRooms; the last one
        // uses the LastRoom prefab.
        for (int j = 0; j <= numOfRooms; j++) {
            RoomClass rc = new RoomClass();
            roomList.Add(rc);
            rc.roomNumber = j;
            // Collects turns that led into an occupied spot. Slot 2 is never written, so
            // RoomDir.no always stays excluded from the roll.
            rc.skipThis = new RoomDir[3] {
                RoomDir.no,
                RoomDir.no,
                RoomDir.no
            };
        }
        foreach (RoomClass room in roomList) {
            SkipThisToken:
            room.direction = GenerateDirection(room.skipThis);
            Vector3 nextRoom = new Vector3();
            if (room.roomNumber != 0)
            {
                switch (room.direction) {
                case RoomDir.top:
                    // Straight keeps the previous room's heading; left adds 1 to its CardDir index
                    // and right subtracts 1, both taken modulo 4.
                    room.cardDir = roomList[room.roomNumber - 1].cardDir;
                    break;
                case RoomDir.left:
                    int index = Mathg.mod((int)roomList[room.roomNumber - 1].cardDir + 1, 4);
                    room.cardDir = (CardDir)index;
                    break;
                case RoomDir.right:
                    index = Mathg.mod((int)roomList[room.roomNumber - 1].cardDir - 1, 4);
                    room.cardDir = (CardDir)index;
                    break;
                }
            } else {
                switch (room.direction) {
                    case RoomDir.top: room.cardDir = CardDir.north; break;
                    case RoomDir.left: room.cardDir = CardDir.west; break;
                    case RoomDir.right: room.cardDir = CardDir.east; break;
                }
            }
            switch (room.cardDir) {
                // For example, with roomSize 10 a north heading puts the next centre 20 units
                // further along +z.
                case CardDir.north: nextRoom = new Vector3(room.center.x, room.center.y, room.center.z + (roomSize * 2)); break;
                case CardDir.west: nextRoom = new Vector3(room.center.x - (roomSize * 2), room.center.y, room.center.z); break;
                case CardDir.south: nextRoom = new Vector3(room.center.x, room.center.y, room.center.z - (roomSize * 2)); break;
                case CardDir.east: nextRoom = new Vector3(room.center.x + (roomSize * 2), room.center.y, room.center.z); break;
            }
            // The last room has no successor, so its heading is never checked for collisions.
            if (room.roomNumber + 1 <= numOfRooms) {
                foreach (RoomClass otherRoom in roomList) {
                    // Exact position equality works because every centre is built from whole
                    // multiples of roomSize.
                    if (nextRoom == otherRoom.center) {
                        // A third collision for this room restarts the whole generation with pSeed
                        // + 1.
                        if (room.skipThis[1] != RoomDir.no) {
                            pSeed+=1;
                            // Clearing the list inside the foreach throws no error, because goto
                            // leaves the loop before its enumerator moves on.
                            roomList.Clear();
                            GameObject[] rooms = GameObject.FindGameObjectsWithTag("Room");
                            foreach (GameObject oldRoom in rooms)
                            {
                                // Destroy is deferred until the end of the frame, so rooms from
                                // the failed attempt vanish once the frame ends.
                                UnityEngine.Object.Destroy(oldRoom);
                            }
                            goto GenerateAgain;
                        } else if (room.skipThis[0] != RoomDir.no) {
                            room.skipThis[1] = room.direction;
                        } else {
                            room.skipThis[0] = room.direction;
                        }
                        goto SkipThisToken;
                    }
                }
                roomList[room.roomNumber + 1].center = nextRoom;
            }
            GameObject roomObject;
            if (room.roomNumber != numOfRooms) {
                // Child 0 of the prefab is the door; its DoorScript is removed, so the door here
                // carries no script.
                roomObject = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Prefabs/FullRoom", typeof(GameObject)));
                roomObject.transform.position = room.center;
                roomObject.transform.parent = map.transform;
                switch (room.cardDir) {
                    case CardDir.north:
                        roomObject.transform.Rotate(Vector3.up, 0, Space.World);
                        break;
                    case CardDir.west:
                        roomObject.transform.Rotate(Vector3.up, -90, Space.World);
                        break;
                    case CardDir.south:
                        roomObject.transform.Rotate(Vector3.up, 180, Space.World);
                        break;
                    case CardDir.east:
                        roomObject.transform.Rotate(Vector3.up, 90, Space.World);
                        break;
                }
                GameObject myDoor = roomObject.transform.GetChild(0).gameObject;
                DoorScript scriptDoor = myDoor.GetComponent<DoorScript>();
                UnityEngine.Object.Destroy(scriptDoor);
                // Opens the wall facing the previous room. For example, a left turn rotates the
                // room by -90°, so its local Left side points back to where it came from.
                if (room.roomNumber != 0) {
                    switch (room.direction) {
                        case RoomDir.top:
                            roomObject.transform.Find("Bottom").gameObject.SetActive(false);
                            break;
                        case RoomDir.left:
                            roomObject.transform.Find("Left").gameObject.SetActive(false);
                            break;
                        case RoomDir.right:
                            roomObject.transform.Find("Right").gameObject.SetActive(false);
                            break;
                    }
                }
            } else {
                roomObject = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Prefabs/LastRoom", typeof(GameObject)));
                roomObject.transform.position = room.center;
                roomObject.transform.parent = map.transform;
            switch (room.cardDir) {
                    case CardDir.north:
                        roomObject.transform.Rotate(Vector3.up, 0, Space.World);
                        break;
                    case CardDir.west:
                        roomObject.transform.Rotate(Vector3.up, -90, Space.World);
                        break;
                    case CardDir.south:
                        roomObject.transform.Rotate(Vector3.up, 180, Space.World);
                        break;
                    case CardDir.east:
                        roomObject.transform.Rotate(Vector3.up, 90, Space.World);
                        break;
                }                
                // The last room always opens one side, because it has no roomNumber check.
                switch (room.direction) {
                        case RoomDir.top:
                            roomObject.transform.Find("Bottom").gameObject.SetActive(false);
                            break;
                        case RoomDir.left:
                            roomObject.transform.Find("Left").gameObject.SetActive(false);
                            break;
                        case RoomDir.right:
                            roomObject.transform.Find("Right").gameObject.SetActive(false);
                            break;
                    }
            }
            Transform bottomWall = roomObject.transform.Find("Bottom");
            // With roomSize 10, Bottom, Left and Right sit at ±10 and are scaled to 21, so they
            // meet at the corners.
            bottomWall.localPosition = new Vector3(0f, 2f, -roomSize);
            bottomWall.localScale = new Vector3(roomSize * 2 + 1, 5f, 1f);
            Transform leftWall = roomObject.transform.Find("Left");
            leftWall.localPosition = new Vector3(-roomSize, 2f, 0f);
            leftWall.localScale = new Vector3(1f, 5f, roomSize * 2 + 1);
            Transform rightWall = roomObject.transform.Find("Right");
            rightWall.localPosition = new Vector3(roomSize, 2f, 0f);
            rightWall.localScale = new Vector3(1f, 5f, roomSize * 2 + 1);
            // Code to center door
            float middlePointSize = (roomSize + 0.5f) - ((roomSize * 2 + 1) - 5) / 4f;
            if (room.roomNumber != numOfRooms) {
                Transform topLeftWall = roomObject.transform.Find("TopLeft");
                topLeftWall.localPosition = new Vector3(middlePointSize, 2f, roomSize);
                topLeftWall.localScale = new Vector3(roomSize - 2, 5f, 1f);
                Transform topRightWall = roomObject.transform.Find("TopRight");
                topRightWall.localPosition = new Vector3(-middlePointSize, 2f, roomSize);
                topRightWall.localScale = new Vector3(roomSize - 2, 5f, 1f);
                roomObject.transform.GetChild(0).localPosition = new Vector3(0f, 2f, roomSize);
            } else {
                Transform topWall = roomObject.transform.Find("Top");
                topWall.localPosition = new Vector3(0f, 2f, roomSize);
                topWall.localScale = new Vector3(roomSize * 2 + 1, 5f, 1f);
            }

            // For example, a room at x = 40 with roomSize 10 needs 50 / 5 = 10, so the scale grows
            // in steps of roomSize until it reaches 10. The plane never shrinks.
            while ((Mathf.Abs(room.center.x) + roomSize) / 5 > planeTransform.localScale.x || (Mathf.Abs(room.center.z) + roomSize) / 5 > planeTransform.localScale.z) {
                planeTransform.localScale += new Vector3(roomSize, 0f, roomSize);
            }

        }
        
        return roomList;
    }
    static RoomDir GenerateDirection(RoomDir[] skip) {
        // Except removes every value in skip and collapses duplicates, so the roll is uniform over
        // the turns still allowed.
        var allValues = Enum.GetValues(typeof(RoomDir)).Cast<RoomDir>();
        var xdd = allValues.Except(skip);
        int size = xdd.Count();
        int randomIndex = randyJr.Next(size);
        RoomDir a = xdd.ElementAt(randomIndex);
        return a;
    }
}
