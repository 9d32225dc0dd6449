/*
 * Debug panel that drives the current doll and game logic through on-screen buttons. Start caches
 * the scene's GameLogic and its Current_Doll, which the buttons then use; Pause and Render flip a
 * bool so presses alternate.
 */
using UnityEngine;

public class Panel_Test : MonoBehaviour
{
    public Doll doll;
    GameLogic gameLogic;
    float angle;
    public bool pause= true;
    public bool hide= true;


    /// <summary>
    /// Needs a scene object named exactly "GameLogic"; doll keeps the doll current now, even if
    /// Current_Doll changes later.
    /// </summary>
    void Start() {
        gameLogic = GameObject.Find("GameLogic").GetComponent<GameLogic>();
        doll = gameLogic.Current_Doll;
    }


    void Update()
    {

        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Application.Quit();
        }
    }

    void OnGUI()
    {


        string devCode;
        if (Application.platform == RuntimePlatform.Android)
        {
            devCode = "Android";
        }
        else
        {
            devCode = "IOS";
        }

        if (GUI.Button(new Rect(0, 0, 150, 100), "Salir"))
        {
           Application.Quit();
        }
        if (GUI.Button(new Rect(0, 200, 100, 50), "Pause"))
        {
            // The value is passed before the flip, so with the default true the first press passes
            // true and the next false.
            doll.setPause(pause);
            pause = !pause;
        }

        if (GUI.Button(new Rect(0, 250, 100, 50), "Stop"))
        {
            doll.stop();
        }

        if (GUI.Button(new Rect(0, 300, 100, 50), "Active"))
        {
            doll.active = true;
        }

        if (GUI.Button(new Rect(0, 350, 100, 50), "Render"))
        {
            // hide starts true, so the first press hides the doll.
            if (hide)
            doll.hide();
            else
                doll.show();
            hide = !hide;
        }

        if (GUI.Button(new Rect(0, 400, 100, 50), "Intro"))
        {
            StartCoroutine(gameLogic.introRoutine());
        }
        if (GUI.Button(new Rect(0, 450, 100, 50), "Play T o D"))
        {
            gameLogic.chooseTruthDare();
        }



        if (GUI.Button(new Rect(100, 350, 100, 50), "Truth"))
        {
            gameLogic.playTruth();
        }

        if (GUI.Button(new Rect(100, 400, 100, 50), "Dare"))
        {
            gameLogic.playDare();

        }

        if (GUI.Button(new Rect(100, 450, 100, 50), "mierda"))
        {
            // Reads Current_Doll anew rather than the cached doll.
            gameLogic.Current_Doll.stop();
            gameLogic.Current_Doll.active = true;
            gameLogic.Current_Doll.play("Dare");
            gameLogic.Current_Doll.play("Truth_6");
        }

    }


}
