/*
 * Runs the screen flow of a spin-and-choose truth-or-dare game. Start builds every button, panel
 * and slider, groups them into one list per State, and registers those lists in the inherited
 * GUI_dictionary. Button callbacks call into GameLogic and then setNewState, and most of them also
 * re-arm the white flash so the switch is covered by a flash. Each OnGUI pass first runs
 * checkStates for per-frame input and visibility rules. It then either hides the previous state's
 * elements, swapping and releasing textures once hiding reports done, or shows the current state's
 * elements, and finally draws the flash on top. Language-dependent art sits under a per-language
 * folder, so refreshLanguage must re-point those textures after every language change.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// State bookkeeping (_state, _lastState, _stateDrawing, GUI_dictionary) and the transition helpers
/// come from GUIbasics; this class supplies the elements, the per-state lists and the callbacks
/// that drive transitions.
/// </summary>
public class SpinItGameGUI : GUIbasics {
	#region BASIC

	/****** SECTION DESCRIPTION STATES  ******/
	
	private ArrayList MENU_State_elements_list = new ArrayList();
	/// <summary>
	/// One list per State, holding the Panel, Slider and Button objects drawn while that state is
	/// current. An element can sit in several lists as the same object: pan_invisible is in INTRO,
	/// SPINNING, TRUTH_DARE and TRUTH_DARE_BUTTON.
	/// </summary>
	private ArrayList SETTINGS_State_elements_list = new ArrayList();
	private ArrayList INTRO_State_elements_list = new ArrayList();
	private ArrayList IDLE_State_elements_list = new ArrayList();
	private ArrayList SPINNING_State_elements_list = new ArrayList();
	private ArrayList CHOICE_State_elements_list = new ArrayList();
	private ArrayList TRUTH_DARE_State_elements_list = new ArrayList();
	private ArrayList TRUTH_DARE_BUTTON_State_elements_list = new ArrayList();
	
	/// <summary>
	/// Both pop-ups share panTranslucentMask, panPopUp and btn_no, and differ only in their label
	/// and their yes button.
	/// </summary>
	private ArrayList POPUPexit_State_elements_list = new ArrayList();
	private ArrayList POPUPcards_State_elements_list = new ArrayList();

	private ArrayList FINALCHOICE_State_elements_list = new ArrayList();
	private ArrayList WISH_State_elements_list = new ArrayList();
	private ArrayList END_State_elements_list = new ArrayList();
	private ArrayList END_BUTTON_State_elements_list = new ArrayList();
	
	/// <summary>
	/// Public, so Unity serializes them and they are assigned from outside this class; the
	/// choosedSymbol callbacks put one of them on the Particles renderer.
	/// </summary>
	public Material rich_particles; 
	public Material luck_particles; 
	public Material love_particles;
	/*************************************************************************/

	private enum Symbols {NONE, LUCK, RICHES, LOVE};
	/*************************************************************************/
	private GameLogic _gameLogic;
	/// <summary>
	/// Both references are resolved by object name in Awake and are used by most callbacks below.
	/// </summary>
	private Particles _particles;

	/// <summary>
	/// Static, so one value is shared by every instance; OnGUI copies it into GUI.depth at the
	/// start of each pass.
	/// </summary>
	public static int guiDepth = 0;

/******/Panel pan_menu;
			   Button btn_play;
		       Button btn_FAQ;
		       Button btn_settings;

/******/Panel pan_settings;
		   Panel pan_label_settings;
		   Panel pan_label_voice;
		   Panel pan_label_effects;
		   Panel pan_label_language;
		   Slider sld_voice;
		   Slider sld_effects;

	       Button btn_flag_FR;
		   Button btn_flag_DE;
		   Button btn_flag_EN;
		   Button btn_flag_NL;

		   Button btn_save;

/******/Button btn_next_intro;

/******/Panel pan_invisible;//usado por Intro e TruthorDare

/******/Button btn_go_settings;
		   Button btn_go_home;
		   Button btn_cards;
		   Button btn_spinme;

/******/Panel pan_buttons_choice;
			   Button btn_truth;
		       Button btn_dare;

/******/Button btn_end_truth_or_dare;

/******/		   Panel panTranslucentMask;
		   Panel panPopUp;
		   Panel labelExitText;
		   Panel labelCardsText;
		   Button btn_yes_exit;
		   Button btn_yes_cards;
		   Button btn_no;

/******/Panel pan_background_choice;
		   Button btn_symbol_1;
		   Button btn_symbol_2;
		   Button btn_symbol_3;
		   Panel  pan_choose_symbol;

/******/Button btn_email;

/******/Panel pan_email_open;
		   Panel pan_email_open2;
		   Button btn_end_end;

		   /// <summary>
		   /// Not part of any state list: OnGUI draws it on every pass, and callbacks re-arm it
		   /// with resetShots(1). The language buttons are ignored while its fade state is anything
		   /// other than INVISIBLE.
		   /// </summary>
		   Flash white_flash;

		   /// <summary>
		   /// Written by the choosedSymbol callbacks and read by launchFinalAnimation; while it is
		   /// still NONE, no final animation is played.
		   /// </summary>
		   Symbols symbol_type;
		   float aux_time;


	/// <summary>
	/// Awake runs before Start, so _gameLogic is available when Start calls getGUIPath. If either
	/// named object is absent, Find returns null and GetComponent throws NullReferenceException.
	/// </summary>
	void Awake() {
		_gameLogic = GameObject.Find ("GameLogic").GetComponent<GameLogic>();
		_particles = GameObject.Find("Particles").GetComponent<Particles>();
	}

	/// <summary>
	/// With language "FR" this yields "GUI/FR/", so the play art resolves to
	/// "GUI/FR/MENU/btn_play_def". Elements capture the path when they are built, and it stays
	/// fixed until refreshLanguage replaces it.
	/// </summary>
	private string getGUIPath() {
		return "GUI/"+_gameLogic.getLanguage()+"/";
	}


	// Use this for initialization
	void Start () {
		/** MENU ****************/
		_state = State.MENU;

		// The initial state is MENU, and the textures for that state are loaded only at the end of
		// Start, after every list is registered.
		symbol_type = Symbols.NONE;
		
		/** MENU **/
		
		btn_play = new Button(getGUIPath()+"MENU/btn_play_def",
		                      getGUIPath()+"MENU/btn_play_def",
		                      38, 
		                      new Vector2(0.5f, 0.985f), 
		                      ALIGNMENT.BOTTOM_CENTER,
		                      FIT.Width,
		                      5,5,
		                      playGame);

		// The play button above passes the same path twice, so it has no separate pressed image.
		// This button and btn_settings take their art from GUI/General, so it does not depend on
		// the language and refreshLanguage leaves it alone.
		btn_FAQ = new Button("GUI/General/btn_FAQ_def",
		                     "GUI/General/btn_FAQ_active",
		                     20, 
		                     new Vector2(0.06f, 0.96f), 
		                     ALIGNMENT.BOTTOM_LEFT,
		                     FIT.Width,
		                     3,
		                     3,
		                     goFAQ);
		
		// Both this button and btn_go_settings call goSettings; saveSettings later reads
		// _lastState to decide whether to return to MENU or IDLE.
		btn_settings = new Button("GUI/General/btn_settings_def",
		                          "GUI/General/btn_settings_active",
		                          20, 
		                          new Vector2(0.94f, 0.96f), 
		                          ALIGNMENT.BOTTOM_RIGHT,
		                          FIT.Width,
		         		 		  3,
		         		 		  3, 
		         		 		  goSettings);

		/** SETTINGS ***********/
	    pan_settings = new Panel("GUI/General/Background_Settings",
		                         100.5f,
		                         new Vector2(0.5f,0.5f),
		                         ALIGNMENT.CENTER,
		                         FIT.Height,
		                         0f,
		                         0f);
		
		// The four settings labels are language-specific and stacked down the screen at y 0.18,
		// 0.29, 0.45 and 0.61, interleaved with the two sliders at 0.37 and 0.53.
		pan_label_settings = new Panel(getGUIPath()+"SETTINGS/label_settings",
		                               60,
		                               new Vector2(0.5f, 0.18f), 
		                               ALIGNMENT.CENTER,
		                               FIT.Width,
				 					   5,5);

		pan_label_voice = new Panel(getGUIPath()+"SETTINGS/label_voice_volume",
		                            47, 
		                            new Vector2(0.5f, 0.29f), 
		                            ALIGNMENT.CENTER,
		                            FIT.Width,
		         				    5,5);
		
		pan_label_effects = new Panel(getGUIPath()+"SETTINGS/label_effects_volume",
		                              47, 
		                              new Vector2(0.5f, 0.45f), 
		                              ALIGNMENT.CENTER,
		                              FIT.Width,
		         					  5,5);
		
		pan_label_language =  new Panel(getGUIPath()+"SETTINGS/label_language_volume",
		                                47, 
		                                new Vector2(0.5f, 0.61f), 
		                                ALIGNMENT.CENTER,
		                                FIT.Width,
		         						5,5);
		
		// The two sliders share their bar and thumb art. goSettings seeds them from GameLogic, and
		// checkStates pushes their values back on every pass while in SETTINGS. sld_effects is
		// wired to the music volume and sld_voice to the general volume.
		sld_voice = new Slider("GUI/General/slider_bar",
		                       "GUI/General/slider_thumb",
		                       70 ,
		                       new Vector2(0.5f, 0.37f),
		                       ALIGNMENT.CENTER, 
		                       FIT.Width,
		         			   3,5);

		sld_effects = new Slider("GUI/General/slider_bar",
		                         "GUI/General/slider_thumb",
		                         70 , 
		                         new Vector2(0.5f, 0.53f), 
		                         ALIGNMENT.CENTER, 
		                         FIT.Width,
		         				 3,5);
		

        // The four flags are spaced at x 0.2, 0.4, 0.6 and 0.8. Each one sets a two-letter
        // language code and then calls refreshLanguage.
        btn_flag_FR = new Button("GUI/General/FR_FLAG",
		                         "GUI/General/FR_FLAG",
		                         15, 
		                         new Vector2(0.2f, 0.69f), 
		                         ALIGNMENT.CENTER,
		                         FIT.Width,
		         				 3,5,
		         				 changeLanguageToFrench);
		
		btn_flag_DE = new Button("GUI/General/DE_FLAG",
		                         "GUI/General/DE_FLAG",
		                         15, 
		                         new Vector2(0.4f, 0.69f), 
		                         ALIGNMENT.CENTER,
		                         FIT.Width,
		         				 3,5,
		         				 changeLanguageToGerman);

		btn_flag_EN = new Button("GUI/General/EN_FLAG",
		                         "GUI/General/EN_FLAG",
		                         15, 
		                         new Vector2(0.6f, 0.69f), 
		                         ALIGNMENT.CENTER,
		                         FIT.Width,
		         				 3,5,
		         				 changeLanguageToEnglish);

		btn_flag_NL = new Button("GUI/General/NL_FLAG",
		                         "GUI/General/NL_FLAG",
		                         15, 
		                         new Vector2(0.8f, 0.69f), 
		                         ALIGNMENT.CENTER,
		                         FIT.Width,
		         				 3,5,
		         				 changeLanguageToDutch);

		// The save button is the only way out of SETTINGS that is built here; its callback
		// persists preferences and restores the previous screen.
		btn_save = new Button(getGUIPath()+"SETTINGS/btn_save_def",
		                      getGUIPath()+"SETTINGS/btn_save_active",
		                      35, 
		                      new Vector2(0.5f, 0.86f), 
		                      ALIGNMENT.CENTER,
		                      FIT.Width,
		         			  3,5,
		         			  saveSettings);

		/** INTRO ***************/
		btn_next_intro = new Button("GUI/General/btn_next_def",
		                            "GUI/General/btn_next_active",
		                            20, 
		                            new Vector2(0.95f, 0.05f), 
		                            ALIGNMENT.TOP_RIGHT,
		                            FIT.Width,
		         				    3,5,
		         				    jumpIntro);
		
		/** INTRO & TRUTHORDARE **/
		pan_invisible = new Panel("GUI/General/void",
		                          0.1f,
		                          new Vector2(0f, 0f),
		                          ALIGNMENT.CENTER,
		                          FIT.Height,
		                          10,10);

		/** IDLE ****************/

		btn_go_settings = new Button("GUI/General/btn_settings_def",
		                       "GUI/General/btn_settings_active",
		                       20, 
		                       new Vector2(0.06f, 0.96f), 
		                       ALIGNMENT.BOTTOM_LEFT,
		                       FIT.Width,
		         			   3,3,
		         			   goSettings);
		
		// The home button does not leave directly; it opens the exit confirmation pop-up.
		btn_go_home = new Button("GUI/General/btn_goHome_def",
		                         "GUI/General/btn_goHome_active",
		                         20, 
		                         new Vector2(0.94f, 0.96f), 
		                         ALIGNMENT.BOTTOM_RIGHT,
		                         FIT.Width,
		         				 3,3,
		         				 launchExitPopUp);
		
		// This opens the cards pop-up, whose yes answer leads to the final symbol choice.
		btn_cards = new Button("GUI/General/btn_cards_def",
		                       "GUI/General/btn_cards_active",
		                       38, 
		                       new Vector2(0.5f, 0.985f), 
		                       ALIGNMENT.BOTTOM_CENTER,
		                       FIT.Width,
		         			   5,3,
		         			   launchCardsPopUp);

		// The spin button triggers the gyro emulation rather than spinMe. checkStates keeps it in
		// the IDLE list only while the gyro mode is NONE.
		btn_spinme = new Button(getGUIPath()+"IDLE/btn_spinme_def",
		                        getGUIPath()+"IDLE/btn_spinme_def",
		                        60, 
		                        new Vector2(0.5f, 0.0f), 
		                        ALIGNMENT.TOP_CENTER,
		                        FIT.Width,
		         				3,5,
		         				EmulateSpinMe);

		
		/** CHOICE_ACTIVATED ****/
		pan_buttons_choice = new Panel(getGUIPath()+"CHOICE/btn_or_def",
		                               90,
		                               new Vector2(0.5f,1.0f),
		                               ALIGNMENT.BOTTOM_CENTER,
		                               FIT.Width,
		         					   10,10);
		
		// The truth and dare buttons sit at opposite bottom corners over pan_buttons_choice. Both
		// lead to the same TRUTH_DARE state and differ only in which GameLogic routine they play.
		btn_truth = new Button(getGUIPath()+"CHOICE/btn_truth_def",
		                       getGUIPath()+"CHOICE/btn_truth_active",
		                       45, 
		                       new Vector2(0.04f, 0.93f), 
		                       ALIGNMENT.BOTTOM_LEFT,
		                       FIT.Width,
		         			   3,5,
		         			   chosenTruth);
		
		btn_dare = new Button(getGUIPath()+"CHOICE/btn_dare_def",
		                      getGUIPath()+"CHOICE/btn_dare_active",
		                      45, 
		                      new Vector2(0.96f, 0.93f), 
		                      ALIGNMENT.BOTTOM_RIGHT,
		                      FIT.Width,
		         			  3,5,
		         			  chosenDare);
		
		/** TRUTH OR DARE ACTIOVATED ***/


		btn_end_truth_or_dare = new Button("GUI/General/btn_next_def",
		                                   "GUI/General/btn_next_active",
		                                   20, 
		                                 new Vector2(0.95f, 0.85f), 
		                                 ALIGNMENT.TOP_RIGHT,
		                                 FIT.Width,
		         						 3,5,
		         						 DareOrTruthCompleted);
		

		/** POP UP EXIT *********/


		panTranslucentMask = new Panel("GUI/translucent_mask",
		                               101,
		                               new Vector2(0.5f,0.5f),
		                               ALIGNMENT.CENTER,
		                               FIT.Height,
		                               5,5);

		// The pop-up frame and the two pop-up labels are language-specific. The labels share one
		// position because only one of them is in each pop-up list.
		panPopUp = new Panel(getGUIPath()+"POP_UP/panel_popup",
		                     90,
		                     new Vector2(0.5f,0.98f),
		                     ALIGNMENT.BOTTOM_CENTER,
		                     FIT.Width,
		         			 10,10);
		
		labelExitText = new Panel(getGUIPath()+"POP_UP/text_exit",
		                          85,
		                          new Vector2(0.5f, 0.82f), 
		                          ALIGNMENT.BOTTOM_CENTER,
		                          FIT.Width,
		         				  10,10);
		
		labelCardsText = new Panel(getGUIPath()+"POP_UP/text_cards",
		                           85,
		                           new Vector2(0.5f, 0.82f), 
		                           ALIGNMENT.BOTTOM_CENTER,
		                           FIT.Width,
		         				   10,10);
		
		// The two yes buttons use the same art and the same position. Each appears in only one
		// pop-up list, so the callback that fires depends on which pop-up is open.
		btn_yes_exit = new Button(getGUIPath()+"POP_UP/btn_YES_def",
		                          getGUIPath()+"POP_UP/btn_YES_active",
		                          30, 
		                          new Vector2(0.14f, 0.96f), 
		                          ALIGNMENT.BOTTOM_LEFT,
		                          FIT.Width,
		         				  3,5,
		         				  exitToMenu);
		
		btn_yes_cards = new Button(getGUIPath()+"POP_UP/btn_YES_def",
		                           getGUIPath()+"POP_UP/btn_YES_active",
		                           30, 
		                           new Vector2(0.14f, 0.96f), 
		                           ALIGNMENT.BOTTOM_LEFT,
		                           FIT.Width,
		         				   3,5,
		         				   cardsCollected);
		
		// The shared no button returns to IDLE whichever pop-up was open.
		btn_no = new Button(getGUIPath()+"POP_UP/btn_NO_def",
		                    getGUIPath()+"POP_UP/btn_NO_active",
		                    30, 
		                    new Vector2(0.86f, 0.96f), 
		                    ALIGNMENT.BOTTOM_RIGHT,
		                    FIT.Width,
		         			3,5,
		         			noOption);

		/** FINAL CHOICE ********/

		pan_background_choice = new Panel("GUI/General/backgroundWin",
		                                  101f,
		                                  new Vector2(0.5f, 0.5f),
		                                  ALIGNMENT.CENTER,
		                                  FIT.Height,
		                                  0,0);

		// The prompt label sits above the row of three symbol buttons at y 0.71.
		pan_choose_symbol = new Panel(getGUIPath()+"FINAL_CHOICE/label_choose_symbol",
		                              85,
		                              new Vector2(0.5f,0.45f),
		                              ALIGNMENT.CENTER,
		                              FIT.Width,
		         					  10,10);

		
		// The left-aligned first symbol button selects LUCK through choosedSymbol1.
		btn_symbol_1 = new Button("GUI/General/btn_symbol1_def",
		                          "GUI/General/btn_symbol1_active",
		                          40, 
		                          new Vector2(0.0f, 0.71f), 
		                          ALIGNMENT.LEFT,
		                          FIT.Width,
		         				  3,5,
		         				  choosedSymbol1);
		
		// This button is anchored at the right edge but is wired to choosedSymbol3, so it selects
		// LOVE. The centered btn_symbol_3 below selects RICHES through choosedSymbol2.
		btn_symbol_2 = new Button("GUI/General/btn_symbol2_def",
		                          "GUI/General/btn_symbol2_active",
		                          40, 
		                          new Vector2(1f, 0.71f), 
		                          ALIGNMENT.RIGHT,
		                          FIT.Width,
		         				  3,5,
		         				  choosedSymbol3);
		
		btn_symbol_3 = new Button("GUI/General/btn_symbol3_def",
		                          "GUI/General/btn_symbol3_active",
		                          40, 
		                          new Vector2(0.5f, 0.71f), 
		                          ALIGNMENT.CENTER,
		                          FIT.Width,
		         				  3,5,
		         				  choosedSymbol2);

		/** WISH ****************/
		btn_email = new Button("GUI/General/env_1",
		                       "GUI/General/env_1",
		                       70, 
		                       new Vector2(0.5f, 0.5f), 
		                       ALIGNMENT.CENTER,
		                       FIT.Width,
		         			   3,5,
		         			   launchFinalAnimation);
		
		/** END *****************/
		pan_email_open = new Panel("GUI/General/env_2",
		                           70,
		                           new Vector2(0.5f,0.5f),
		                           ALIGNMENT.CENTER,
		                           FIT.Width,
		         				   5,5);

		/** END_BUTTON **********/

		btn_end_end = new Button("GUI/General/btn_next_def",
		                         "GUI/General/btn_next_active",
		                         20, 
		                         new Vector2(0.95f, 0.85f), 
		                         ALIGNMENT.TOP_RIGHT,
		                         FIT.Width,
		         				 3,5,
		         				 endFinalAnimation);

		// This panel uses the same envelope art as pan_email_open but is a separate object, so END
		// and END_BUTTON each have their own panel instance.
		pan_email_open2 = new Panel("GUI/General/env_2",
		                            70,
		                            new Vector2(0.5f,0.5f),
		                            ALIGNMENT.CENTER,
		                            FIT.Width,
		                            3,10);

		/*** ADD ELEMENTS TO DICTIONARY ***/
		/** MENU ****************/
		MENU_State_elements_list.AddRange(new Button[] {btn_play, btn_FAQ, btn_settings});

		/** SETTINGS ************/
		SETTINGS_State_elements_list.AddRange(new Panel[] {pan_label_settings, pan_label_voice, pan_label_effects, pan_label_language});
		// ArrayList stores everything as object, so the lists mix Panel, Slider and Button freely.
		SETTINGS_State_elements_list.AddRange(new Slider[] {sld_voice, sld_effects});
		SETTINGS_State_elements_list.AddRange(new Button[] {btn_save, btn_flag_FR, btn_flag_DE, btn_flag_EN, btn_flag_NL});

		/** INTRO ***************/
		INTRO_State_elements_list.Add(pan_invisible);
		// INTRO shows only the invisible panel and a skip button that calls jumpIntro.
		INTRO_State_elements_list.Add(btn_next_intro);
		
		/** IDLE ****************/
		IDLE_State_elements_list.AddRange(new Button[] {btn_spinme, btn_go_settings, btn_go_home, btn_cards});

		/** CHOICE_ACTIVATED ****/
		CHOICE_State_elements_list.Add(pan_buttons_choice);
		CHOICE_State_elements_list.AddRange(new Button[] {btn_truth, btn_dare});

		/** TRUTH OR DARE ACTIOVATED ***/
		TRUTH_DARE_State_elements_list.Add(pan_invisible);
		
		// TRUTH_DARE_BUTTON is TRUTH_DARE plus the next button that ends the round through
		// DareOrTruthCompleted.
		TRUTH_DARE_BUTTON_State_elements_list.Add(pan_invisible);
		TRUTH_DARE_BUTTON_State_elements_list.Add(btn_end_truth_or_dare);
		
		/** POP UP EXIT *********/		
		POPUPexit_State_elements_list.AddRange(new Panel[] {panTranslucentMask, panPopUp, labelExitText});
		POPUPexit_State_elements_list.AddRange(new Button[] {btn_yes_exit, btn_no});
		
		POPUPcards_State_elements_list.AddRange(new Panel[] {panTranslucentMask, panPopUp, labelCardsText});
		POPUPcards_State_elements_list.AddRange(new Button[] {btn_yes_cards, btn_no});
		
		/** FINAL CHOICE ********/
		FINALCHOICE_State_elements_list.AddRange(new Panel[] {pan_choose_symbol});	
		// The symbol buttons are listed in construction order, which is not their left-to-right
		// screen order.
		FINALCHOICE_State_elements_list.AddRange(new Button[] {btn_symbol_1, btn_symbol_2, btn_symbol_3});
		
		/** WISH ****************/
		WISH_State_elements_list.Add(btn_email);
		
		/** END *****************/
		END_State_elements_list.Add(pan_email_open);
		
		/** END_BUTTON **********/
		END_BUTTON_State_elements_list.Add(pan_email_open2);
		END_BUTTON_State_elements_list.Add(btn_end_end);
		
		/** SPINNING ************/
		SPINNING_State_elements_list.Add(pan_invisible);
		
		
		/*** ADD TO DICTIONARY ***/
		GUI_dictionary.Add(State.MENU, MENU_State_elements_list);
		// The dictionary stores references to the list objects, so later edits such as checkStates
		// adding or removing btn_spinme take effect without registering the list again.
		GUI_dictionary.Add(State.SETTINGS, SETTINGS_State_elements_list);
		GUI_dictionary.Add(State.INTRO, INTRO_State_elements_list);
		GUI_dictionary.Add(State.IDLE, IDLE_State_elements_list);
		GUI_dictionary.Add(State.SPINNING, SPINNING_State_elements_list);
		GUI_dictionary.Add(State.TRUTH_DARE, TRUTH_DARE_State_elements_list);
		GUI_dictionary.Add(State.TRUTH_DARE_BUTTON, TRUTH_DARE_BUTTON_State_elements_list);
		GUI_dictionary.Add(State.CHOICE, CHOICE_State_elements_list);
		GUI_dictionary.Add(State.POP_UP_EXIT, POPUPexit_State_elements_list);
		GUI_dictionary.Add(State.POP_UP_CARDS, POPUPcards_State_elements_list);	
		GUI_dictionary.Add(State.FINAL_CHOICE, FINALCHOICE_State_elements_list);
		GUI_dictionary.Add(State.WISH, WISH_State_elements_list);		
		GUI_dictionary.Add(State.END, END_State_elements_list);
		GUI_dictionary.Add(State.END_BUTTON, END_BUTTON_State_elements_list);
		
		// This runs only after every list is registered, and it loads textures for MENU, the state
		// set at the top of Start.
		loadTexturesForState(_state);

		// The flash is created after the state lists and is never added to them; OnGUI draws it
		// separately, after the state elements.
		white_flash = new Flash("GUI/white_mask", 
		                        101,
		                        new Vector2(0.5f,0.5f),
		                        ALIGNMENT.CENTER,
		                        FIT.Height,
		                        0,
		                        1,1);
		
		// This loads the flash's own texture from the path it was constructed with.
		white_flash.setDefaultTexture(white_flash.getDefaultTexturePath());
	}


	/*******************************/
/**** METHODS ****/


	private void refreshLanguage() {
		/*MENU*/
		white_flash.resetShots(1);
		// The previous state's textures are released before elements are re-pointed. The flag
		// callbacks call setLanguage first, so getGUIPath already returns the new language folder
		// here.
		releaseTexturesLastState();
		Debug.Log("Cambiando idioma a: "+_gameLogic.getLanguage());
		// Only elements built from getGUIPath are updated; elements using GUI/General art keep
		// their textures.
		btn_play.setNewButtonTextures(getGUIPath()+"MENU/btn_play_def",
		                      getGUIPath()+"MENU/btn_play_def"); 
		
		/*SETTINGS*/
		pan_label_settings.setDefaultTexture(getGUIPath()+"SETTINGS/label_settings");
		pan_label_voice.setDefaultTexture(getGUIPath()+"SETTINGS/label_voice_volume");
		pan_label_effects.setDefaultTexture(getGUIPath()+"SETTINGS/label_effects_volume");
		pan_label_language.setDefaultTexture(getGUIPath()+"SETTINGS/label_language_volume");
		
		btn_save.setNewButtonTextures(getGUIPath()+"SETTINGS/btn_save_def",
		                              getGUIPath()+"SETTINGS/btn_save_active");
		
		/* IDLE STATE */
		btn_spinme.setNewButtonTextures(getGUIPath()+"IDLE/btn_spinme_def",
		                                getGUIPath()+"IDLE/btn_spinme_def");

		/* CHOICE STATE */
		pan_buttons_choice.setDefaultTexture(getGUIPath()+"CHOICE/btn_or_def");
		btn_truth.setNewButtonTextures(getGUIPath()+"CHOICE/btn_truth_def",
		                               getGUIPath()+"CHOICE/btn_truth_active");
		                               
		btn_dare.setNewButtonTextures(getGUIPath()+"CHOICE/btn_dare_def",
		                              getGUIPath()+"CHOICE/btn_dare_active");


		/* POP UP ESTADOS */
		labelExitText.setDefaultTexture(getGUIPath()+"POP_UP/text_exit");
		labelCardsText.setDefaultTexture(getGUIPath()+"POP_UP/text_cards");
		
		panPopUp.setDefaultTexture(getGUIPath()+"POP_UP/panel_popup");
		
		btn_yes_exit.setNewButtonTextures(getGUIPath()+"POP_UP/btn_YES_def",
		                                  getGUIPath()+"POP_UP/btn_YES_active");
		                                  
		btn_yes_cards.setNewButtonTextures(getGUIPath()+"POP_UP/btn_YES_def",
		                                   getGUIPath()+"POP_UP/btn_YES_active");
		                                   
		btn_no.setNewButtonTextures(getGUIPath()+"POP_UP/btn_NO_def",
		                            getGUIPath()+"POP_UP/btn_NO_active");
		
		// The symbol prompt is the last language-specific element. The symbol buttons, the
		// envelopes and the next buttons are language-neutral.
		pan_choose_symbol.setDefaultTexture(getGUIPath()+"FINAL_CHOICE/label_choose_symbol");

	}
	
	/// <summary>
	/// Starts the intro in GameLogic, then moves to INTRO and flashes.
	/// </summary>
	private void playGame() {
		_gameLogic.playIntro();
		setNewState(State.INTRO);
		white_flash.resetShots(1);
	}
	
	/// <summary>
	/// Opens the manual for the current language code in an external browser through
	/// Application.OpenURL; the state does not change.
	/// </summary>
	private void goFAQ() {
		Application.OpenURL("http://spinit-manuals.example/instructions_spinit/"+_gameLogic.getLanguage()+"/Manual.pdf");
	}
	
	/// <summary>
	/// Seeds the sliders from the stored volumes, passing true to the getters, so the first
	/// checkStates pass in SETTINGS writes back the same values. The doll is hidden while settings
	/// are open.
	/// </summary>
	private void goSettings() {
		setNewState(State.SETTINGS);
		sld_effects.setSliderValue(_gameLogic.getMusicVolume(true));
		sld_voice.setSliderValue(_gameLogic.getVolume(true));
		_gameLogic.hideCurrentDoll();
	}
	
	/// <summary>
	/// Persists preferences and returns to MENU or IDLE according to _lastState. For any other
	/// _lastState no state change is requested, but the flash and showCurrentDoll still run.
	/// </summary>
	private void saveSettings() {
		_gameLogic.savePreferences();
		if(_lastState == State.MENU) {
			setNewState(State.MENU);
		} else if(_lastState == State.IDLE) {
			setNewState(State.IDLE);
		}
		white_flash.resetShots(1);
		_gameLogic.showCurrentDoll();
	}
	
	
	/// <summary>
	/// Public, and does nothing when _lastState is IDLE. Otherwise it starts the spin intro and
	/// moves to IDLE.
	/// </summary>
	public void jumpIntro() {
		if(_lastState == State.IDLE) return;
		_gameLogic.playSpinIntro();
		setNewState(State.IDLE);
		white_flash.resetShots(1);
	}
	
	

	private void launchCardsPopUp() {
		setNewState(State.POP_UP_CARDS);
	}
	
	private void launchExitPopUp() {
		setNewState(State.POP_UP_EXIT);
	}
	
	
	/// <summary>
	/// No element here is bound to spinMe; btn_spinme goes through EmulateSpinMe. This method lets
	/// GameLogic pick truth or dare and then moves to CHOICE.
	/// </summary>
	public void spinMe() {
		_gameLogic.chooseTruthDare();
		setNewState(State.CHOICE);
		white_flash.resetShots(1);
	}

	/// <summary>
	/// Calls the gyro's Emulate, so the on-screen button stands in for a physical spin.
	/// </summary>
	public void EmulateSpinMe() {
		_gameLogic.getGyro().Emulate();
	}

	
	/// <summary>
	/// Plays the truth sequence and enters TRUTH_DARE, whose list contains only the invisible
	/// panel.
	/// </summary>
	private void chosenTruth() {
		_gameLogic.playTruth();
		setNewState(State.TRUTH_DARE);
		white_flash.resetShots(1);
	}
	
	/// <summary>
	/// Plays the dare sequence and enters the same TRUTH_DARE state as chosenTruth.
	/// </summary>
	private void chosenDare() {
		_gameLogic.playDare();
		setNewState(State.TRUTH_DARE);
		white_flash.resetShots(1);
	}

	
	/// <summary>
	/// Returns to IDLE and shows the doll again. For dolls named exactly "Guitar", "Rock" or "Rap"
	/// (case-sensitive Equals), it stops the main camera's audio and resets GameLogic's audio
	/// volume to the music volume, passing false to the getter. The spin intro replays afterwards.
	/// </summary>
	public void DareOrTruthCompleted() {
		setNewState(State.IDLE);
		_gameLogic.showCurrentDoll();
		if(_gameLogic.getCurrentDoll().Name.Equals("Guitar") 
		   || _gameLogic.getCurrentDoll().Name.Equals("Rock")
		   || _gameLogic.getCurrentDoll().Name.Equals("Rap")) {
			Camera.mainCamera.audio.Stop ();
			_gameLogic.audio.volume =_gameLogic.getMusicVolume(false);
		}
		white_flash.resetShots(1);
		_gameLogic.playSpinIntro();
	}
	
	
	/// <summary>
	/// Only changes the state; the doll and the flash are left untouched.
	/// </summary>
	private void exitToMenu() {
		setNewState(State.MENU);	
	}
	
	/// <summary>
	/// Dismisses either pop-up by returning to IDLE.
	/// </summary>
	private void noOption() {
		setNewState(State.IDLE);
	}	

	/// <summary>
	/// Moves to the symbol choice and hides the doll behind the full-screen background.
	/// </summary>
	private void cardsCollected() {
		setNewState(State.FINAL_CHOICE);
		white_flash.resetShots(1);
		_gameLogic.hideCurrentDoll();
	}

	
	
	/// <summary>
	/// The language change, like the other three, is refused while the flash is fading, so textures
	/// are not swapped mid-flash.
	/// </summary>
	private void changeLanguageToFrench() {
		if(white_flash.getFadeState() != DRAW_STATE.INVISIBLE) return;
			_gameLogic.setLanguage("FR");
			refreshLanguage();
	}
	
	private void changeLanguageToGerman() {
		if(white_flash.getFadeState() != DRAW_STATE.INVISIBLE) return;
			_gameLogic.setLanguage("DE");
			refreshLanguage();
	}

	private void changeLanguageToEnglish() {
		if(white_flash.getFadeState() != DRAW_STATE.INVISIBLE) return;
			_gameLogic.setLanguage("EN");
			refreshLanguage();
	}
	
	private void changeLanguageToDutch() {
		if(white_flash.getFadeState() != DRAW_STATE.INVISIBLE) return;
			_gameLogic.setLanguage("NL");
			refreshLanguage();
	}
	
	
	
	/// <summary>
	/// Stores LUCK for launchFinalAnimation, enables the particle renderer with luck_particles and
	/// starts it.
	/// </summary>
	private void choosedSymbol1() {
		symbol_type = Symbols.LUCK;
		setNewState(State.WISH);
		white_flash.resetShots(1);
		_particles.renderer.enabled = true;
		_particles.renderer.material = luck_particles;
		_particles.play();
	}

	/// <summary>
	/// Same as choosedSymbol1, but with RICHES and rich_particles.
	/// </summary>
	private void choosedSymbol2() {
		symbol_type = Symbols.RICHES;
		setNewState(State.WISH);
		white_flash.resetShots(1);
		_particles.renderer.enabled = true;
		_particles.renderer.material = rich_particles;
		_particles.play();
	}

	/// <summary>
	/// Same as choosedSymbol1, but with LOVE and love_particles.
	/// </summary>
	private void choosedSymbol3() {
		symbol_type = Symbols.LOVE;
		setNewState(State.WISH);
		white_flash.resetShots(1);
		_particles.renderer.enabled = true;
		_particles.renderer.material = love_particles;
		_particles.play();
	}



	/// <summary>
	/// audio is this component's AudioSource. The GameLogic routine that plays depends on
	/// symbol_type. If it is still NONE, nothing extra plays, but the state still advances to END.
	/// </summary>
	private void launchFinalAnimation () {
		audio.Play ();
		if(symbol_type == Symbols.LUCK) {
			_gameLogic.playLuck();
		} else if (symbol_type == Symbols.RICHES) {
			_gameLogic.playRiches();
		} else if (symbol_type == Symbols.LOVE) {
			_gameLogic.playLove();
		}

		setNewState(State.END);
	}


	/// <summary>
	/// Public. Stops and hides the particles started by the symbol callbacks, then moves to
	/// END_BUTTON so btn_end_end appears.
	/// </summary>
	public void endWishesState() {
		_particles.stop ();
		_particles.renderer.enabled = false;
		white_flash.resetShots (1);
		setNewState(State.END_BUTTON);
	}


	/// <summary>
	/// Returns to MENU, stops the current doll and shows it again.
	/// </summary>
	private void endFinalAnimation () {
		setNewState(State.MENU);
		_gameLogic.Current_Doll.stop ();
		_gameLogic.showCurrentDoll ();
		white_flash.resetShots(1);
	}

	
	/// <summary>
	/// Called at the start of every OnGUI pass, before any transition work, so its list edits and
	/// volume writes apply before drawing.
	/// </summary>
	private void checkStates() {
		if(_state.Equals(State.MENU)) {
			if(Input.GetKeyDown (KeyCode.Escape)) {
				Application.Quit();
			}
			// Outside a rotation, a new setOrientation coroutine is started on every pass in MENU
			// while rotating_screen is false.
			if(!_gameLogic.rotating_screen)
				StartCoroutine(_gameLogic.setOrientation(ScreenOrientation.Portrait));
		}

			 
		// Escape quits from MENU (above) and opens the exit pop-up from IDLE; in other states it
		// is ignored.
		if(Input.GetKeyDown (KeyCode.Escape) && _state.Equals(State.IDLE) && !_state.Equals(State.POP_UP_EXIT)) {
			launchExitPopUp();
		}

		// Adds btn_spinme to the IDLE list only while in IDLE with gyro mode NONE, and removes it
		// in every other case. This edits the same list object held by GUI_dictionary, and the
		// Contains checks prevent duplicates.
		if(_state.Equals(State.IDLE) && _gameLogic.getGyro().getMode().Equals(gyro_mode.NONE)) {
			if(!IDLE_State_elements_list.Contains(btn_spinme))
				IDLE_State_elements_list.Add(btn_spinme);
		} else {
			if(IDLE_State_elements_list.Contains(btn_spinme))
				IDLE_State_elements_list.Remove(btn_spinme);
		}

		// Writes the slider values on every pass while in SETTINGS, so changes take effect
		// immediately; saveSettings only persists them.
		if(_state.Equals(State.SETTINGS)) {
			_gameLogic.setMusicVolume(sld_effects.getSliderValue());
			_gameLogic.setVolume(sld_voice.getSliderValue());
		}
	}
	
	/// <summary>
	/// Unity can call OnGUI several times per frame, once per GUI event, so checkStates and the
	/// flash drawing run on each of those calls.
	/// </summary>
	void OnGUI() {
		GUI.depth = guiDepth;
		checkStates();
		// While leaving a state, the old elements are hidden first. Once hideLastState reports
		// done, the new state is swapped in and the old textures are released; until then the next
		// state's textures are preloaded.
		if (_stateDrawing == DrawingState.ON_LEAVE) {
			if(hideLastState(_lastState)) {
				changeToNewGUIstate();
				releaseTexturesLastState();
			} else {
				preLoadTexturesNextState(); 
			}
		} else {
			if(_stateDrawing == DrawingState.ON_ENTER) {
				showActualState(_state);
			}
		}

			// The flash is drawn after the state elements so it covers them.
			white_flash.draw(FADE.FLASH);			

		// While the screen rotates, a full-screen black texture from Resources is drawn over
		// everything, and it is loaded again on each pass.
		if(_gameLogic.rotating_screen) {
			GUI.DrawTexture(new Rect(0,0, Screen.width, Screen.height), Resources.Load("black") as Texture2D);
		}
	} 
	
	/*******************************/
	
	#endregion
}
