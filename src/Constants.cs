/*
 * Shared enumerations used across the game: prize kinds, game flow states, drawing and fade modes,
 * screen alignment and fit axes, and motion-sensor input modes.
 */
using UnityEngine;

public enum Prize {LUCK, RICHES, LOVE};

public enum State {LOADING, MENU, INTRO, IDLE, SPINNING, CHOICE, TRUTH_DARE, TRUTH_DARE_BUTTON, POP_UP_EXIT, POP_UP_CARDS, FAQ, SETTINGS, FINAL_CHOICE, WISH, END, END_BUTTON, NONE};

public enum DRAW_STATE {VISIBLE, INVISIBLE, FADING};
public enum FADE {IN, OUT, FLASH, NONE_IN, NONE_OUT};

public enum ALIGNMENT {TOP_LEFT, TOP_RIGHT, TOP_CENTER, LEFT, RIGHT, CENTER, BOTTOM_LEFT, BOTTOM_RIGHT, BOTTOM_CENTER};
public enum FIT {Width, Height};

public enum gyro_mode { GYROSCOPE, ACCELEROMETER, COMPASS, NONE};
