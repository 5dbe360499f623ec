/*
 * Cycles a plate's avatar through boy, girl and robot and keeps isHuman in step with the chosen
 * state. SwitchState will not leave this seat a robot when every other active seat is already a
 * robot. SetState picks the sprite by enum value from MenuControllerUI.AvatarSprites.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerStateUI : MonoBehaviour
{
    /// <summary>
    /// Malee shares value 0 with PlayerBoy; the enum value is also the index into AvatarSprites.
    /// </summary>
    public enum PlayerStateEnum { PlayerBoy, PlayerGirl, Robot, Malee = PlayerBoy };
    public MenuControllerUI menuController;
    public int playerNumber;
    public int initState = 0;
    public bool isHuman = true;

    public PlayerStateEnum myState = PlayerStateEnum.PlayerBoy;

    public void SwitchState()
    {
        bool othersAreBots = true;

        SwitchSex();

        for (int i = 0; i < StateManager.instance.numberOfPlayers; i++)
        {
            if (i==playerNumber)
            {
                continue;
            }
            else
            {
                if (menuController.playersPlates[i].GetComponent<PlayerPlateUI>().btnHuman.gameObject.
                                        GetComponent<PlayerStateUI>().isHuman)
                {
                    othersAreBots = false;
                }
            }                
        }

        // Example: with two players where the other is a robot, girl turns into robot and is then
        // pushed on to boy.
        if (othersAreBots && myState==PlayerStateEnum.Robot)
        {
            SwitchSex();
        }

        SetState(myState);

        // Rotates the parent plate over 0.5 as visual feedback.
        StartCoroutine(StaticMethods.RotatePlate(transform.parent,0.5f));
    }

    void SwitchSex()
    {
        switch (myState)
        {
            case PlayerStateEnum.PlayerBoy:
                myState = PlayerStateEnum.PlayerGirl;
                break;
            case PlayerStateEnum.PlayerGirl:
                myState = PlayerStateEnum.Robot;
                break;
            case PlayerStateEnum.Robot:
                myState = PlayerStateEnum.PlayerBoy;
                break;
            default:
                break;
        }
    }

    public void SetState(PlayerStateEnum ps)
    {
        myState = ps;
        GetComponent<Button>().image.sprite = menuController.AvatarSprites[(int)myState];
        if (myState==PlayerStateEnum.Robot)
        {
            isHuman = false;
        }
        else
        {
            isHuman = true;
        }
    }
}
