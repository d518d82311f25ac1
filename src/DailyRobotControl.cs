/*
 * Drives the daily roll robot's Animation clips and its look. It also tells the owning
 * PopPanle_DailyRollBonus when to build reward rolls, refresh buttons and swap between roulette 1
 * and 2. The popup's NowRoulette value picks the robot's sprites and eye colour, and the swap
 * methods set it together with the matching status.
 */
using UnityEngine;

public class DailyRobotControl : MonoBehaviour
{
    public PopPanle_DailyRollBonus mPopPanel_Daily;

    public UISprite RobotHead_Sprite;
    public UISprite Robotfootleft_Sprite;
    public UISprite Robotfootright_Sprite;
    public UISprite[] EyesSprite;

    //PlayRobot
    public void RobotSet(string clip)
    {
        // Stopping first makes Play restart the clip from its start.
        GetComponent<Animation>().Stop();
        GetComponent<Animation>().Play(clip);
    }

    //Start
    public void StartShow()
    {
        //시작 으로 바꾸기
        RobotSet("RobotRoomIn");
        mPopPanel_Daily.ChangeBtnStatus(false);
    }

    public void OnRoomIn()
    {
        mPopPanel_Daily.makeRewardRoll();
    }
    //End
    public void EndShow()
    {
        //끝 으로 바꾸기
        mPopPanel_Daily.RewardRoll_List.SetActive(false);
        mPopPanel_Daily.Arrow_obj.SetActive(false);
        RobotSet("RobotOut");
    }

    public void PlayLoop()
    {
        // The loop starts only when nothing is playing, so it never cuts into another clip.
        if (!GetComponent<Animation>().isPlaying)
        { 
            RobotSet("looprobot");
        }
    }

    public void PlayMake()
    {
        RobotSet("Robotmakereward");
    }

    //Reward애니가 끝나면 호출되는 함수
    public void StartMake()
    {
        // Resets the popup's reward index so the run starts at pos4[0].
        mPopPanel_Daily.index = 0;
        mPopPanel_Daily.Reward_List.SetActive(true);
        mPopPanel_Daily.SetRunAction4(mPopPanel_Daily.pos4[mPopPanel_Daily.index]);
    }

    //Roulette간 교체 
    //Popup뜨자마자
    public void ChangeRobot()
    {
        // The robot shown on opening is always roulette 2 in BuyShop state.
        mPopPanel_Daily.NowRoulette = 2;
        mPopPanel_Daily.NowStatus = PopPanle_DailyRollBonus.RouletteStatus.BuyShop;
        mPopPanel_Daily.ButtonRouletteStatus();
        mPopPanel_Daily.ChangeRouletteStatus(mPopPanel_Daily.NowRoulette);
        ChangRobotKind();

        mPopPanel_Daily.index = 0;
        RobotSet("RobotIn");
    }
    //Start이후 교체
    public void NormalChangeRobot()//Robot 하나씩 교체
    {
        mPopPanel_Daily.ResetFirstShowObj();
        // Toggles 1 and 2; roulette 2 goes with BuyShop and 1 with GetReward.
        mPopPanel_Daily.NowRoulette = (mPopPanel_Daily.NowRoulette == 1) ? 2 : 1;
        mPopPanel_Daily.NowStatus = (mPopPanel_Daily.NowRoulette == 2) ? PopPanle_DailyRollBonus.RouletteStatus.BuyShop : PopPanle_DailyRollBonus.RouletteStatus.GetReward;
        mPopPanel_Daily.ButtonRouletteStatus();
        mPopPanel_Daily.ChangeRouletteStatus(mPopPanel_Daily.NowRoulette);
        ChangRobotKind();

    }

    public void ChangRobotKind()
    {
        // Sprite names come from the roulette number, e.g. robot_box2_footL for roulette 2.
        RobotHead_Sprite.spriteName = "robot_box" + mPopPanel_Daily.NowRoulette;
        Robotfootleft_Sprite.spriteName = "robot_box" + mPopPanel_Daily.NowRoulette + "_footL";
        Robotfootright_Sprite.spriteName = "robot_box" + mPopPanel_Daily.NowRoulette + "_footR";

        foreach (UISprite msprite in EyesSprite)
        {
            // Roulette 1 gets one eye colour; every other value gets the second.
            if (mPopPanel_Daily.NowRoulette == 1)
            {
                msprite.color = new Color(197f / 255f, 233f / 255f, 246f / 255f);
            }
            else
            {
                msprite.color = new Color(236f / 255f, 1f, 123f / 255f);
            }
        }
    }
}
