/*
 * Runs the game flow around a set of Doll objects. Awake finds or creates the Preferences and
 * GyroSpin objects and hands startSpin and stopSpin to the gyro. Start gathers every Doll under
 * "Characters" by name, then the ConfigureDolls coroutine waits until each one is ready before
 * adding animations and responses and showing "Neutral". Update reads the GUI state each frame to
 * switch the gyro on and off and to rotate the doll and spiral. The play methods swap Current_Doll
 * between "Neutral" and the owner of a Response drawn from shuffled truth and dare queues that
 * refill when they run empty.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GameLogic : MonoBehaviour
{
    /// <summary>
    /// Assigned only at the end of ConfigureDolls. Most play methods hide it before switching to
    /// another doll.
    /// </summary>
    public Doll Current_Doll;        
    public Doll[] Dolls;

    public string TAG = "GameLogic";
    
    /// <summary>
    /// Keyed by Doll.Name. Start keeps the first doll found for each name.
    /// </summary>
    private IDictionary<string, Doll> Dict_Dolls = new Dictionary<string, Doll>();
    /// <summary>
    /// Both queues hold Response objects taken from the front. createQueues refills a queue only
    /// once it is empty, so every response is drawn once before any repeats.
    /// </summary>
    private ArrayList a_Truth = new ArrayList();
    private ArrayList a_Dare = new ArrayList();
    private GyroSpin Gyro;
    private Preferences Prefs;
    private SpinItGameGUI gui;
    private Camera main_camera;
    private GameObject Spiral;

    /// <summary>
    /// Set while setOrientation runs; OnGUI covers the screen in black while it is true.
    /// </summary>
    public bool rotating_screen = false;

    /// <summary>
    /// Static, and applied to GUI.depth on each OnGUI call. Lower depth draws on top, so dropping
    /// to 0 during rotation puts the black overlay over the SpinItGameGUI layer, which is moved to
    /// 2.
    /// </summary>
    private static int guiDepth = 1;
    // Use this for initialization
    void Awake()
    {
		// Stops the device from dimming or sleeping during play.
		iPhoneSettings.screenCanDarken = false;
		Screen.sleepTimeout = SleepTimeout.NeverSleep;

        // Reuses a scene object named "Preferences" if one exists; otherwise it creates one with a
        // fresh component.
        GameObject prefs = GameObject.Find("Preferences");
        if(prefs == null){
            Prefs = new GameObject("Preferences").AddComponent<Preferences>();
        }else{
            Prefs = prefs.GetComponent<Preferences>();    
        }

        GameObject gyro = GameObject.Find("GyroSpin");
        if(gyro == null){
            Gyro = new GameObject("GyroSpin").AddComponent<GyroSpin>();
        }else{
           Gyro = gyro.GetComponent<GyroSpin>();
        }
        
        // GyroSpin decides when these private callbacks are invoked.
        Gyro.setFunction(startSpin, stopSpin);

        // Both objects must exist in the scene, or GetComponent is called on a null result and
        // throws.
        gui = GameObject.Find("GUI").GetComponent<SpinItGameGUI>();
        main_camera = GameObject.Find("Main Camera").GetComponent<Camera>();
        
        // The spiral is hidden at startup and made visible only between startSpin and stopSpin.
        Spiral = GameObject.Find("Spiral");
        if(Spiral != null)
            Spiral.SetActiveRecursively(false);
    }

    void Start()
    {
        // This object's own AudioSource carries the music. playDare lowers it to 0.3, and
        // startSpin or setMusicVolume restore it from preferences.
        audio.volume = getMusicVolume();
        int i = 0;

        foreach(Doll e in GameObject.Find("Characters").GetComponentsInChildren<Doll>())
        {
            try
            {
                // Dictionary.Add throws ArgumentException on a repeated name. The catch logs it
                // and skips that doll.
                Dict_Dolls.Add(e.Name, e);
            }catch(System.Exception ex)
            {
                Debug.Log(e.Name + " está repe. " + ex.Message);
            }
        }
        // Dolls is rebuilt from the de-duplicated dictionary, so any inspector value is replaced
        // and each name appears once.
        Dolls = new Doll[Dict_Dolls.Count];

        foreach(Doll e in Dict_Dolls.Values)
        {
            Dolls[i++] = e;
        }
        StartCoroutine(ConfigureDolls());
    }

    // Update is called once per frame
    void Update()
    {
        if(gui != null && gui.getState() == State.IDLE)
        {
            Gyro.active = true;
        }else if(gui != null && gui.getState() == State.TRUTH_DARE_BUTTON)
        {
            Gyro.active = true;
        }else if(gui != null && gui.getState() == State.SPINNING)
        {
            if(Gyro.getMode().Equals(gyro_mode.NONE))
            {
                Current_Doll.transform.Rotate(new Vector3(0, 0, 50.5f *Time.deltaTime * Gyro.getRotation()));
                // The spiral turns opposite to the doll. For example, with getRotation() of 2, the
                // doll turns 101 degrees per second and the spiral turns -70 degrees per second.
                // In any other gyro mode only the spiral turns, at -55 for the same value.
                Spiral.transform.Rotate(new Vector3(0, 0, -35f * Gyro.getRotation() * Time.deltaTime));
            }else
            {
                Spiral.transform.Rotate(new Vector3(0, 0, -27.5f * Gyro.getRotation() * Time.deltaTime));
            }
        }else
        {
            // In SPINNING, Gyro.active is left as it was. In every state other than IDLE,
            // TRUTH_DARE_BUTTON and SPINNING it is switched off.
            Gyro.active = false;
        }
    }
    
    void OnGUI()
    {
        GUI.depth = guiDepth;
        if(rotating_screen)
        {
            guiDepth = 0;
            SpinItGameGUI.guiDepth = 2;
            // Loads the "black" texture from Resources on every OnGUI call while rotating.
            GUI.DrawTexture(new Rect(0,0,Screen.width,Screen.height),Resources.Load("black") as Texture2D);
        }
    }


    public IEnumerator setOrientation(ScreenOrientation or)
    {
        // Returns at once if the screen already has the target orientation or is in
        // LandscapeRight, which this coroutine passes through. That also keeps a second call from
        // starting while one is mid-rotation.
        if(Screen.orientation.Equals(or) || Screen.orientation.Equals(ScreenOrientation.LandscapeRight))
        {
            yield break;
        }

        rotating_screen = true;
        // Waits three frames after raising the overlay so the black screen is drawn before the
        // orientation changes.
        yield return new WaitForEndOfFrame();yield return new WaitForEndOfFrame();yield return new WaitForEndOfFrame();
        // Goes through LandscapeRight for one second before setting the requested orientation,
        // then waits one more frame before removing the overlay.
        Screen.orientation = ScreenOrientation.LandscapeRight;
        yield return new WaitForSeconds(1);
        Screen.orientation = or;
        yield return new WaitForEndOfFrame();
        rotating_screen = false;
        yield break;
    }

    IEnumerator ConfigureDolls()
    {
        bool ready = false;
        // Polls once per frame and stops scanning at the first doll that is not ready. An empty
        // Dolls array passes on the first check.
        while(!ready)
        {
            ready = true;
            foreach(Doll d in Dolls)
            {
                if(!d.ready)
                {
                    ready = false;
                    break;
                }
            }
            yield return new WaitForEndOfFrame();
        }
        // Animations are added before responses are built, and only after every doll is ready.
        // "Neutral" must exist, or the lookup throws and no doll is shown.
        createAnimations();
        CreateResponses();

        Current_Doll = Dict_Dolls["Neutral"];
        Current_Doll.show();
    }

    void createQueues()
    {
        // Each queue is refilled only if it is empty. It gathers the responses every doll returns
        // for the "Dare_" or "Truth_" prefix. If no doll has any, the queue stays empty.
        if(a_Dare.Count == 0)
        {
            foreach(Doll d in Dict_Dolls.Values)
            {
                foreach(Response r in d.getResponses("Dare_"))
                {
                    a_Dare.Add(r);
                }
            }
            Shuffle(a_Dare);
        }
        if(a_Truth.Count == 0)
        {
            foreach(Doll d in Dict_Dolls.Values)
            {
                foreach(Response r in d.getResponses("Truth_"))
                {
                    a_Truth.Add(r);
                }
            }
            Shuffle(a_Truth);
        }
    }

    public Response getTruthResponse()
    {
        // Refills on demand. With no truth responses at all, the index below throws
        // ArgumentOutOfRangeException.
        if(a_Truth.Count == 0)
        {
            createQueues();
        }

        Response first = a_Truth[0] as Response;
        // RemoveAt(0) shifts the remaining items down, so each draw costs time in proportion to
        // the queue length.
        a_Truth.RemoveAt(0);
        return first;
    }

    public Response getDareResponse()
    {
        if(a_Dare.Count == 0)
        {
            createQueues();
        }

        Response first = a_Dare[0] as Response;
        a_Dare.RemoveAt(0);
        return first;
    }
    /// <summary>
    /// In-place Fisher–Yates shuffle. Random here is UnityEngine.Random, whose integer Range
    /// excludes the maximum, so r falls in 0..v. For Count 3, v=2 swaps slot 2 with one of 0–2,
    /// then v=1 swaps slot 1 with 0 or 1.
    /// </summary>
    private static void Shuffle(System.Collections.IList list)
    {
        int v = list.Count;
        while(v > 1)
        {
            v--;
            // v + 1 keeps v itself as a possible pick, which the shuffle needs to stay uniform.
            int r = Random.Range(0, v + 1);
            object t = list[r];
            list[r] = list[v];
            list[v] = t;
        }
    }

    /// <summary>
    /// Adds named clips to each doll with two integer arguments and a zero, then calls
    /// fixAnimations once per doll after its last clip. Neutral gets the intro, spin and wish
    /// clips; the others get Truth and/or Dare plus Idle. Each name must be a key in Dict_Dolls, or
    /// KeyNotFoundException ends ConfigureDolls before responses are built.
    /// </summary>
    void createAnimations()
    {
        #region RUIDOS
        Dict_Dolls["Neutral"].addAnimation("Intro",1,100,0);
        Dict_Dolls["Neutral"].addAnimation("Spinning",1,100,0);
        Dict_Dolls["Neutral"].addAnimation("Your_Turn",1,100,0);
        Dict_Dolls["Neutral"].addAnimation("Truth_or_Dare",1,100,0);
        Dict_Dolls["Neutral"].addAnimation("Dare",1,100,0);
        Dict_Dolls["Neutral"].addAnimation("Truth",1,100,0);
        Dict_Dolls["Neutral"].addAnimation("Wish_Love",1,100,0);
        Dict_Dolls["Neutral"].addAnimation("Wish_Riches",1,100,0);
        Dict_Dolls["Neutral"].addAnimation("Wish_Luck",1,100,0);
        Dict_Dolls["Neutral"].addAnimation("Idle",100,200,0);
        Dict_Dolls["Neutral"].fixAnimations();

        Dict_Dolls["Afraid"].addAnimation("Truth",1,100,0);
        Dict_Dolls["Afraid"].addAnimation("Idle",100,200,0);
        Dict_Dolls["Afraid"].fixAnimations();

        Dict_Dolls["Ballet"].addAnimation("Dare",1,100,0);
        Dict_Dolls["Ballet"].addAnimation("Idle",100,200,0);
        Dict_Dolls["Ballet"].fixAnimations();

        Dict_Dolls["Bowling"].addAnimation("Dare",1,100,0);
        Dict_Dolls["Bowling"].addAnimation("Idle",100,200,0);
        Dict_Dolls["Bowling"].fixAnimations();

        Dict_Dolls["CosCaterpilar"].addAnimation("Dare",1,100,0);
        Dict_Dolls["CosCaterpilar"].addAnimation("Idle",100,200,0);
        Dict_Dolls["CosCaterpilar"].fixAnimations();

        Dict_Dolls["Coschicken"].addAnimation("Dare",1,100,0);
        Dict_Dolls["Coschicken"].addAnimation("Idle",100,200,0);
        Dict_Dolls["Coschicken"].fixAnimations();

        Dict_Dolls["Cosdog"].addAnimation("Dare",1,100,0);
        Dict_Dolls["Cosdog"].addAnimation("Idle",100,200,0);
        Dict_Dolls["Cosdog"].fixAnimations();

        Dict_Dolls["CosGorilla"].addAnimation("Dare",1,100,0);
        Dict_Dolls["CosGorilla"].addAnimation("Idle",100,200,0);
        Dict_Dolls["CosGorilla"].fixAnimations();

        Dict_Dolls["CosSeal"].addAnimation("Dare",1,100,0);
        Dict_Dolls["CosSeal"].addAnimation("Idle",100,200,0);
        Dict_Dolls["CosSeal"].fixAnimations();

        Dict_Dolls["Coswolf"].addAnimation("Dare",1,100,0);
        Dict_Dolls["Coswolf"].addAnimation("Idle",100,200,0);
        Dict_Dolls["Coswolf"].fixAnimations();

        Dict_Dolls["Disappointed"].addAnimation("Truth",1,100,0);
        Dict_Dolls["Disappointed"].addAnimation("Idle",100,200,0);
        Dict_Dolls["Disappointed"].fixAnimations();

        Dict_Dolls["Dog"].addAnimation("Truth",1,100,0);
        Dict_Dolls["Dog"].addAnimation("Idle",100,200,0);
        Dict_Dolls["Dog"].fixAnimations();

        Dict_Dolls["Dream"].addAnimation("Truth",1,100,0);
        Dict_Dolls["Dream"].addAnimation("Idle",100,200,0);
        Dict_Dolls["Dream"].fixAnimations();

        Dict_Dolls["Embarrassed"].addAnimation("Truth",1,100,0);
        Dict_Dolls["Embarrassed"].addAnimation("Dare",1,100,0);
        Dict_Dolls["Embarrassed"].addAnimation("Idle",100,200,0);
        Dict_Dolls["Embarrassed"].fixAnimations();

        Dict_Dolls["Famous"].addAnimation("Dare",1,100,0);
        Dict_Dolls["Famous"].addAnimation("Truth",1,100,0);
        Dict_Dolls["Famous"].addAnimation("Idle",100,200,0);
        Dict_Dolls["Famous"].fixAnimations();

        Dict_Dolls["Fourleg"].addAnimation("Dare",1,100,0);
        Dict_Dolls["Fourleg"].addAnimation("Idle",100,200,0);
        Dict_Dolls["Fourleg"].fixAnimations();

        Dict_Dolls["FourlegBack"].addAnimation("Dare",1,100,0);
        Dict_Dolls["FourlegBack"].addAnimation("Idle",100,200,0);
        Dict_Dolls["FourlegBack"].fixAnimations();

        Dict_Dolls["Guitar"].addAnimation("Dare",1,100,0);
        Dict_Dolls["Guitar"].addAnimation("Idle",100,200,0);
        Dict_Dolls["Guitar"].fixAnimations();

        Dict_Dolls["Happy"].addAnimation("Truth",1,100,0);
        Dict_Dolls["Happy"].addAnimation("Dare",1,100,0);
        Dict_Dolls["Happy"].addAnimation("Idle",100,200,0);
        Dict_Dolls["Happy"].fixAnimations();

        Dict_Dolls["Hulahoop"].addAnimation("Dare",1,100,0);
        // Hulahoop, Ill and Jdrums use Idle ranges that differ from the 100–200 used by the other
        // dolls.
        Dict_Dolls["Hulahoop"].addAnimation("Idle",100,180,0);
        Dict_Dolls["Hulahoop"].fixAnimations();

        Dict_Dolls["Ill"].addAnimation("Truth",1,100,0);
        Dict_Dolls["Ill"].addAnimation("Idle",101,198,0);
        Dict_Dolls["Ill"].fixAnimations();

        Dict_Dolls["Jdrums"].addAnimation("Dare",1,100,0);
        Dict_Dolls["Jdrums"].addAnimation("Idle",101,198,0);
        Dict_Dolls["Jdrums"].fixAnimations();

        Dict_Dolls["Love"].addAnimation("Truth",1,100,0);
        Dict_Dolls["Love"].addAnimation("Dare",1,100,0);
        Dict_Dolls["Love"].addAnimation("Idle",100,200,0);
        Dict_Dolls["Love"].fixAnimations();

        Dict_Dolls["Mears"].addAnimation("Dare",1,100,0);
        Dict_Dolls["Mears"].addAnimation("Idle",100,200,0);
        Dict_Dolls["Mears"].fixAnimations();

        Dict_Dolls["Meyebrow"].addAnimation("Dare",1,100,0);
        Dict_Dolls["Meyebrow"].addAnimation("Idle",100,200,0);
        Dict_Dolls["Meyebrow"].fixAnimations();

        Dict_Dolls["Naughty"].addAnimation("Truth",1,100,0);
        Dict_Dolls["Naughty"].addAnimation("Dare",1,100,0);
        Dict_Dolls["Naughty"].addAnimation("Idle",100,200,0);
        Dict_Dolls["Naughty"].fixAnimations();

        Dict_Dolls["Rap"].addAnimation("Truth",1,100,0);
        Dict_Dolls["Rap"].addAnimation("Dare",1,100,0);
        Dict_Dolls["Rap"].addAnimation("Idle",100,200,0);
        Dict_Dolls["Rap"].fixAnimations();

        Dict_Dolls["Robot"].addAnimation("Dare",1,100,0);
        Dict_Dolls["Robot"].addAnimation("Idle",100,200,0);
        Dict_Dolls["Robot"].fixAnimations();

        Dict_Dolls["Rock"].addAnimation("Dare",1,100,0);
        Dict_Dolls["Rock"].addAnimation("Idle",100,200,0);
        Dict_Dolls["Rock"].fixAnimations();

        Dict_Dolls["Rope"].addAnimation("Dare",1,100,0);
        Dict_Dolls["Rope"].addAnimation("Idle",100,200,0);
        Dict_Dolls["Rope"].fixAnimations();

        Dict_Dolls["Shy"].addAnimation("Truth",1,100,0);
        Dict_Dolls["Shy"].addAnimation("Idle",100,200,0);
        Dict_Dolls["Shy"].fixAnimations();

        Dict_Dolls["Singer"].addAnimation("Truth",1,100,0);
        Dict_Dolls["Singer"].addAnimation("Dare",1,100,0);
        Dict_Dolls["Singer"].addAnimation("Idle",100,200,0);
        Dict_Dolls["Singer"].fixAnimations();

        Dict_Dolls["SpeakF"].addAnimation("Dare",1,100,0);
        Dict_Dolls["SpeakF"].addAnimation("Idle",100,200,0);
        Dict_Dolls["SpeakF"].fixAnimations();

        Dict_Dolls["Sportive"].addAnimation("Dare",1,100,0);
        Dict_Dolls["Sportive"].addAnimation("Idle",100,200,0);
        Dict_Dolls["Sportive"].fixAnimations();

        Dict_Dolls["SuperJ"].addAnimation("Dare",1,100,0);
        Dict_Dolls["SuperJ"].addAnimation("Idle",100,200,0);
        Dict_Dolls["SuperJ"].fixAnimations();

        Dict_Dolls["Sword"].addAnimation("Dare",1,100,0);
        Dict_Dolls["Sword"].addAnimation("Idle",100,200,0);
        Dict_Dolls["Sword"].fixAnimations();

        Dict_Dolls["Trumpet"].addAnimation("Dare",1,100,0);
        Dict_Dolls["Trumpet"].addAnimation("Idle",100,200,0);
        Dict_Dolls["Trumpet"].fixAnimations();

        Dict_Dolls["Tnose"].addAnimation("Dare",1,100,0);
        Dict_Dolls["Tnose"].addAnimation("Idle",100,200,0);
        Dict_Dolls["Tnose"].fixAnimations();

        Dict_Dolls["WalkF"].addAnimation("Dare",1,100,0);
        Dict_Dolls["WalkF"].addAnimation("Idle",100,200,0);
        Dict_Dolls["WalkF"].fixAnimations();

        Dict_Dolls["WalkRope"].addAnimation("Dare",1,100,0);
        Dict_Dolls["WalkRope"].addAnimation("Idle",100,200,0);
        Dict_Dolls["WalkRope"].fixAnimations();
        #endregion
    }

    /// <summary>
    /// setLanguage also rebuilds responses, calling createMonoResponses for every doll again.
    /// </summary>
    void CreateResponses()
    {
        foreach(Doll d in Dict_Dolls.Values)
        {
            d.createMonoResponses();
        }
    }

    public void playIntro()
    {
        // Both coroutines run together; introRoutine's first one-second wait overlaps the
        // orientation change.
        StartCoroutine(setOrientation(ScreenOrientation.PortraitUpsideDown));
        StartCoroutine(introRoutine());        
    }

    public IEnumerator introRoutine()
    {
        yield return new WaitForSeconds(1);
        if(!Current_Doll.Name.Equals("Neutral"))
        {
            Current_Doll.hide();
            Current_Doll = Dict_Dolls["Neutral"];
            Current_Doll.show();
        }
        
        // The card is hidden before the intro plays; the wish methods show it again.
        hideCard();
        
        yield return new WaitForSeconds(1);
        Current_Doll.bubbleText.moveToPosition(0,0.78f);
        Current_Doll.play("Intro");
        // return_Intro and the return_Idle and return_Prize flags set elsewhere are read by Doll
        // code; this class only sets them.
        Current_Doll.return_Intro = true;
        yield break;
    }

    private void startSpin()
    {

        // These three dolls start sound on the camera's AudioSource in playDare. Stopping it here
        // and reloading the music volume undoes the 0.3 set there.
        if(Current_Doll.Name.Equals("Guitar") || Current_Doll.Name.Equals("Rock") || Current_Doll.Name.Equals("Rap"))
        {
            Camera.mainCamera.audio.Stop();
            audio.volume = getMusicVolume();
        }

        if(!Current_Doll.Name.Equals("Neutral"))
        {
            Current_Doll.hide();
            Current_Doll = Dict_Dolls["Neutral"];
            Current_Doll.show();
        }

        // The GUI enters SPINNING before the spiral is shown, so Update begins rotating on the
        // next frame.
        gui.setNewState(State.SPINNING);
        Spiral.SetActiveRecursively(true);
        Current_Doll.playAAAAAHHH();
    }

    private void stopSpin()
    {
        
        // Hiding the spiral here pairs with showing it in startSpin.
        Spiral.SetActiveRecursively(false);
        gui.spinMe();
    }

    public void playSpinIntro()
    {
        Current_Doll.stop();
        Current_Doll.active = true;
        if(!Current_Doll.Name.Equals("Neutral"))
        {
            Current_Doll.hide();
            Current_Doll = Dict_Dolls["Neutral"];
            Current_Doll.show();
        }else
        {
            Current_Doll.show();
        }
        
        // Places the bubble lower (y -0.1) than the 0.78 used by the other intro and wish screens.
        Current_Doll.bubbleText.moveToPosition(0, -0.1f);
        Current_Doll.play("Spinning");
        Current_Doll.return_Intro = false;
    }

    public void chooseTruthDare()
    {
        Current_Doll.bubbleText.moveToPosition(0,0.78f);
        Current_Doll.stop();
        Current_Doll.active = true;

        // The components (0,0,0,-1) are the negated identity quaternion, which is the same
        // rotation as identity. This clears the spin that Update applied to the doll.
        Current_Doll.transform.rotation = new Quaternion(0,0,0,-1);

        if(!Current_Doll.Name.Equals("Neutral"))
        {
            Current_Doll.hide();
            Current_Doll = Dict_Dolls["Neutral"];
            Current_Doll.show();
        }

        Current_Doll.play("Truth_or_Dare");
    }

    public void playTruth()
    {
        Current_Doll.hide();
        Response r = getTruthResponse();
        // The doll that owns the drawn response becomes current. The `as` cast yields null if
        // Owner is not a Doll.
        this.Current_Doll = r.Owner as Doll;                
        Current_Doll.show();

        r.play();
        Current_Doll.return_Idle = true;
    }

    public void playDare()
    {
        Current_Doll.hide();
        Response r = getDareResponse();
        this.Current_Doll = r.Owner as Doll;
        Current_Doll.show();
        
        r.play();
        Current_Doll.return_Idle = true;
        
        if(Current_Doll.Name.Equals("Coswolf"))
        {
            main_camera.audio.clip = Resources.Load("Sounds/wolf") as AudioClip;
            // Play takes a delay counted in samples, so 70000 is about 1.6 seconds at 44.1 kHz.
            // The music under it is lowered to 0.3.
            main_camera.audio.Play(70000);
            audio.volume = 0.3f;
        }
        if(Current_Doll.Name.Equals("Trumpet"))
        {
            main_camera.audio.clip = Resources.Load("Sounds/trumpet") as AudioClip;
            main_camera.audio.Play(70000);
            audio.volume = 0.3f;
        }
        if(Current_Doll.Name.Equals("Guitar"))
        {
            main_camera.audio.clip = Resources.Load("Sounds/guitar") as AudioClip;
            main_camera.audio.Play(70000);
            audio.volume = 0.3f;
        }
        if(Current_Doll.Name.Equals("Rock"))
        {
            main_camera.audio.clip = Resources.Load("Sounds/rock") as AudioClip;
            main_camera.audio.Play(70000);
            audio.volume = 0.3f;
        }
        if(Current_Doll.Name.Equals("Rap"))
        {
            main_camera.audio.clip = Resources.Load("Sounds/rap") as AudioClip;
            main_camera.audio.Play(70000);
            audio.volume = 0.3f;
        }
    }

    public void playLuck()
    {
        Current_Doll.hide();
        // The reference moves to Neutral without calling show(); the next lines set active and
        // play the clip. The suffix from Range(1,10) is 1 to 9, for example "Wish_Luck_7".
        if(!Current_Doll.Name.Equals("Neutral"))
        {
            Current_Doll = Dict_Dolls["Neutral"];
        }

        Current_Doll.active = true;        
        Current_Doll.bubbleText.moveToPosition(0,0.78f);
        Current_Doll.play("Wish_Luck_" + UnityEngine.Random.Range(1,10));
        Current_Doll.return_Prize = true;
        showCard();
    }

    public void playLove()
    {
        Current_Doll.hide();
        if(!Current_Doll.Name.Equals("Neutral"))
        {
            Current_Doll = Dict_Dolls["Neutral"];
        }

        Current_Doll.active = true;
        Current_Doll.bubbleText.moveToPosition(0,0.78f);
        // Same flow as playLuck with the "Wish_Love_" prefix and a suffix of 1 to 9.
        Current_Doll.play("Wish_Love_" + UnityEngine.Random.Range(1,10));
        Current_Doll.return_Prize = true;
        showCard();
    }

    public void playRiches()
    {
        Current_Doll.hide();
        if(!Current_Doll.Name.Equals("Neutral"))
        {
            Current_Doll = Dict_Dolls["Neutral"];
        }

        Current_Doll.active = true;
        Current_Doll.bubbleText.moveToPosition(0,0.78f);
        // Same flow with the "Wish_Riches_" prefix. All three wish methods end with the card
        // shown.
        Current_Doll.play("Wish_Riches_" + UnityEngine.Random.Range(1,10));
        Current_Doll.return_Prize = true;
        showCard();
    }

    public void showCard()
    {
        // Finds the object by its hierarchy path on each call, and only toggles its MeshRenderer,
        // so the object stays active.
        GameObject.Find("BubbleText/BubbleText_1/g0").GetComponent<MeshRenderer>().renderer.enabled = true;
    }

    public void hideCard()
    {
        GameObject.Find("BubbleText/BubbleText_1/g0").GetComponent<MeshRenderer>().renderer.enabled = false;
    }

    public void hideCurrentDoll()
    {
        Current_Doll.hide();
    }

    public void showCurrentDoll()
    {
        Current_Doll.show();
    }

    public Doll getCurrentDoll()
    {
        return Current_Doll;
    }

    public string getLanguage()
    {
        return Prefs.getLanguage();
    }

    public void setLanguage(string language)
    {
        Prefs.setLanguage(language);
        // Responses are rebuilt for the new language, but items already waiting in a_Truth and
        // a_Dare stay until those queues empty.
        foreach(Doll d in Dict_Dolls.Values)
        {
            d.createMonoResponses();
        }
    }

    public float getVolume(bool weighted = false)
    {
        return Prefs.getVolume(weighted);
    }

    public void setVolume(float volume)
    {
        Prefs.setVolume(volume);
    }

    public float getMusicVolume(bool weighted = false)
    {
        return Prefs.getMusicVolume(weighted);
    }

    public void setMusicVolume(float volume)
    {
        Prefs.setMusicVolume(volume);
        // Applies the new level to both the music source and the camera's source.
        audio.volume = getMusicVolume();
        main_camera.audio.volume = getMusicVolume();
    }

    public void savePreferences()
    {
        Prefs.savePreferences();
    }

    public string getDollText(string doll, string key)
    {
        return Prefs.getDollText(doll, key);
    }

    public ICollection<string> getDollPhrases(string doll)
    {
        return Prefs.getDollKeys(doll);
    }

    public State getState()
    {
        return gui.getState();
    }

    public void setNewState(State newState)
    {
        gui.setNewState(newState);
    }

    public void DareOrTruthCompleted()
    {
        // Moving to TRUTH_DARE_BUTTON keeps the gyro active through Update.
        setNewState(State.TRUTH_DARE_BUTTON);
    }

    public void jumpIntro()
    {
        // Skipped when the GUI is already IDLE. jumpStartMenu below likewise does nothing when
        // already in MENU.
        if(gui.getState() != State.IDLE)
        {
            gui.jumpIntro();
        }
    }

    public void jumpStartMenu()
    {
        if(gui.getState() != State.MENU)
        {
            gui.endWishesState();
        }
    }

    /// <summary>
    /// Returns the instance found or created in Awake.
    /// </summary>
    public GyroSpin getGyro()
    {
        return Gyro;
    }
}
