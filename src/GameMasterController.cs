/*
 * Runs the top-level game phases. Start turns on the click dispatcher and plays the opening: once
 * the news plane is inactive, it opens the console and enters STANDBY. CommandStart, accepted only
 * in STANDBY, clears the field and starts a game with the key count from the level setting. The
 * field reports the outcome through GameCleard or GameFailed; the result is recorded in the level
 * setting, shown, passed to the console, and the phase returns to STANDBY. CommandQuit clears the
 * field, closes the console and quits, or only prints in the editor.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameMasterController : MonoBehaviour
{
    public GameFieldController itsGameField;
    public GameLevelSetting    itsGameLevelSetting;
    public ConsoleManager      itsConsole;
    public GameObject          itsNewsPlane;
    public ResultAction        itsResultAction;

    enumGamePhase itsGamePhase;

    void Start()
    {
        GetComponent<MouseClickDispatcher>().SetActive(true);
        itsGamePhase = enumGamePhase.OPENING;
        StartCoroutine("OpeningSequence");
    }

    IEnumerator OpeningSequence()
    {
        // After a short delay, checks every 0.1 s until the news plane is closed.
        yield return new WaitForSeconds(0.2f);
        while (itsNewsPlane.activeSelf)
        {
            yield return new WaitForSeconds(0.1f);
        }
        itsConsole.OpenConsole();
        itsGamePhase = enumGamePhase.STANDBY;
    }

    void Update()
    {
        
    }

    public void CommandStart()
    {
        // Start requests outside STANDBY are ignored, so pressing start during a game or a result
        // has no effect.
        if(itsGamePhase == enumGamePhase.STANDBY)
        {
            itsGamePhase = enumGamePhase.RUN;
            StartCoroutine("GameStartSequence");
        }
    }

    IEnumerator GameStartSequence()
    {
        yield return null;
        itsGameField.CleanGame();
        // Leaves 0.2 s between clearing the board and placing the new keys.
        yield return new WaitForSeconds(0.2f);
        itsGameField.StartGame(itsGameLevelSetting.GetKeyCount());
    }

    public void CommandQuit()
    {
        // Unlike CommandStart, this has no phase check and works in any phase.
        itsGamePhase = enumGamePhase.ENDING;
        StartCoroutine("QuitSequence");
    }

    IEnumerator QuitSequence()
    {
        yield return null;
        itsGameField.CleanGame();
        itsConsole.CloseConsole();
        yield return new WaitForSeconds(0.25f);
        itsGamePhase = enumGamePhase.QUIT;
        if (Application.isEditor)
        {
            print("QUIT");
        }
        else
        {
            Application.Quit();
        }
    }

    public void GameCleard()
    {
        // Only the first report while RUN is handled; the phase changes at once, so later reports
        // are ignored.
        if(itsGamePhase == enumGamePhase.RUN)
        {
            itsGamePhase = enumGamePhase.CLEAR;
            itsGameLevelSetting.SetGameResult(true);
            StartCoroutine("GameResultSequence",true);
        }
    }

    public void GameFailed()
    {
        if(itsGamePhase == enumGamePhase.RUN)
        {
            itsGamePhase = enumGamePhase.FAIL;
            itsGameLevelSetting.SetGameResult(false);
            StartCoroutine("GameResultSequence",false);
        }
    }

    IEnumerator GameResultSequence(bool theResult)
    {
        // The result appears 0.5 s after the report and its panel stays for 1.5 s; the console is
        // updated and STANDBY is restored about 2 s after the report.
        yield return new WaitForSeconds(0.5f);
        itsResultAction.ShowResult(theResult);
        yield return new WaitForSeconds(1.5f);
        if(theResult)
        {
            itsConsole.GameCleard();
        }
        else
        {
            itsConsole.GameFailed();
        }
        itsGamePhase = enumGamePhase.STANDBY;
    }




    enum enumGamePhase
    {
        INIT,
        OPENING,
        STANDBY,
        RUN,
        CLEAR,
        FAIL,
        ENDING,
        QUIT
    }
}
