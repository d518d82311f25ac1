/*
 * Registers four placeholder friends with the shared friend manager, filling each GameFriendInfo
 * from fixed literal values. Only the first friend also gets sport details, for basketball. The
 * fourth friend has an empty image path, so it covers the no-image case.
 */
using UnityEngine;

public class FakeFriendList : MonoBehaviour
{


    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// Each AddGameFriend call below passes a key equal to the ID string given as the first
    /// constructor argument of the same friend, so the dictionary key and the friend ID match.
    /// </summary>
    public static void AddFakeFriendList()
    {
        GameFriendInfo gameFriendInfo = new GameFriendInfo(
            "1024578_1984",
            string.Empty,
            "Test",
            "http://img.example/upload/images/test1.jpg",
            "US",
            true,
            1, 0f, 0f, 0, 0, 0, 0, 0f, 100, 5, 0, false, false, 1, 100);
        // Only this first friend gets sport details; the other three keep whatever the constructor
        // alone sets.
        gameFriendInfo.SetSportInfo(CommonDefine.Game.BasketBall, 145235f, 145235f, 1002, 1, 2000, 1, 2001, 1);

        GameFriendInfo gameFriendInfo2 = new GameFriendInfo(
            "3617050_1000",
            string.Empty,
            "Test2",
            "https://img.example/upload/images/test2.jpg",
            "US",
            true,
            1, 0f, 0f, 0, 0, 0, 0, 0f, 100, 50, 0, false, false, 7, 100);

        GameFriendInfo gameFriendInfo3 = new GameFriendInfo(
            "3617217_1000",
            string.Empty,
            "Test3",
            "https://img.example/upload/images/test3.jpg",
            "US",
            true,
            1, 0f, 0f, 0, 0, 0, 0, 0f, 100, 10, 0, false, false, 6, 100);


        GameFriendInfo gameFriendInfo4 = new GameFriendInfo(
            "3617514_1000",
            string.Empty,
            "Test4",
            string.Empty,
            "US",
            true,
            1, 0f, 0f, 0, 0, 0, 0, 0f, 100, 20, 0, false, false, 5, 100);


        // Registration happens only after all four objects are built, so a failing constructor
        // adds no friends at all.
        FriendManager.Instance.AddGameFriend("1024578_1984", gameFriendInfo);

        FriendManager.Instance.AddGameFriend("3617050_1000", gameFriendInfo2);
        FriendManager.Instance.AddGameFriend("3617217_1000", gameFriendInfo3);
        FriendManager.Instance.AddGameFriend("3617514_1000", gameFriendInfo4);
    }
}
