using UnityEngine;
using System.Collections;
using System.Collections.Generic;
/// <summary>
/// 	Class for managing different GUImanager states and drawing them.
/// </summary>
public abstract class GUIbasics : MonoBehaviour
{

	/// <summary>
	/// Gets or sets the state.
	/// </summary>
	/// <returns>
	/// The state.
	/// </returns>
	/// <param name='_state'>
	/// _state.
	/// </param>
	public State getState ()
	{
		return _state;
	}
	public void setNewState (State newState)
	{
		// Assigning ON_LEAVE makes the caller fade out _lastState before entering the new one.
		_lastState = _state;

		_stateDrawing = DrawingState.ON_LEAVE;
		_state = newState;
	}
	
	/// <summary>
	/// Changes to new GUI type.
	/// </summary>
	protected void changeToNewGUIstate ()
	{
		/* Draw the GUI elements of the new state */
		_stateDrawing = DrawingState.ON_ENTER;
	}
	
	/// <summary>
	/// Releases the textures from the previous state
	/// </summary>
	protected void releaseTexturesLastState ()
	{
		// Only the previous state's textures are unloaded; elements also listed under the new
		// state would lose their textures, too.
		if (GUI_dictionary.ContainsKey (_lastState)) {
			if (GUI_dictionary [_lastState].Count == 0) {
				return;
			}

			foreach (PrilalioGUI item in GUI_dictionary[_lastState]) {
				if (item.getDefaultTexture () != null) {
					item.releaseTextures ();
				}
			}
		}
	}
	
	/// <summary>
	/// Preloads the textures form the next state
	/// </summary>
	protected void preLoadTexturesNextState ()
	{
		if (GUI_dictionary.ContainsKey (_state)) {
			if (GUI_dictionary [_state].Count == 0) {
				return;
			}
			
			foreach (PrilalioGUI item in GUI_dictionary[_state]) {
				// Elements that already hold a texture are skipped, so repeated calls do not
				// reload.
				if (item.getDefaultTexture () == null) {
					item.loadTexturesFromResources ();
				}
			}
		}
	}
	
	protected void loadTexturesForState (State _theState)
	{
		if (GUI_dictionary.ContainsKey (_theState)) {
			foreach (PrilalioGUI item in GUI_dictionary[_theState]) {
				if (item.getDefaultTexture () == null) {
					item.loadTexturesFromResources ();
				}
			}
		}
	}
	
	
	/// <summary>
	/// Checks if last state elements are faded out
	/// </summary>
	/// <returns>
	/// <c>true</c>, if last state elements are faded out, <c>false</c> otherwise.
	/// </returns>
	protected bool hideLastState (State lastState)
	{
		// An unregistered state returns false, so a caller waiting on this would wait forever.
		bool ret = false;
		
		if (GUI_dictionary.ContainsKey (lastState)) {

			/* Don't draw anything if there are no widgets declared */
			if (GUI_dictionary [lastState].Count == 0) {
				return true;
			}
			
			foreach (PrilalioGUI item in GUI_dictionary[lastState]) {
				// A zero fade speed would never move alpha, so the element is snapped to
				// transparent instead.
				if (item.getAlphaSpeed (FADE.OUT) == 0) {
					item.draw (FADE.NONE_OUT);
				} else {
					item.draw (FADE.OUT);
				}
				
				if (item.getVisibilityState () == DRAW_STATE.INVISIBLE) {
					ret = true;
				}
			}
			
			/* Check if any element is visible */
			foreach (PrilalioGUI item in GUI_dictionary[lastState]) {
				// The first loop only advances fades; this pass requires every element to be
				// invisible before reporting done.
				if (item.getVisibilityState () != DRAW_STATE.INVISIBLE) {
					ret = false;
				}
			}
		}
		
		return ret;
	}
	
	
	/// <summary>
	/// Checks if new state elements are faded in
	/// </summary>
	/// <returns>
	/// <c>true</c>, if new state elements are faded in, <c>false</c> otherwise.
	/// </returns>
	protected bool showActualState (State actualState)
	{
		bool ret = false;

		if (GUI_dictionary.ContainsKey (actualState)) {

			/* Don't draw anything if there are no widgets declared */
			if (GUI_dictionary [actualState].Count == 0) {
				// A registered but empty state counts as already shown, so the transition
				// completes at once.
				return true;
			}
			
			foreach (PrilalioGUI item in GUI_dictionary[actualState]) {
				if (item.getAlphaSpeed (FADE.IN) == 0) {
					item.draw (FADE.NONE_IN);
				} else {
					item.draw (FADE.IN);	
				}
				
				if (item.getVisibilityState () == DRAW_STATE.VISIBLE) {					
					ret = true;
				}
			}
			
			/* Check if any element is visible */
			foreach (PrilalioGUI item in GUI_dictionary[actualState]) {
				// Any element still fading or invisible keeps the state in its entering phase.
				if (item.getVisibilityState () != DRAW_STATE.VISIBLE) {
					ret = false;
				}
			}
		}
		
		return ret;
	}
	
	
	
	protected void launchTransitionFlashes (PrilalioGUI element)
	{
		// Each call advances the pulse by one frame, so it must be called every frame while
		// flashing.
		element.draw (FADE.FLASH);
	}
	
	/// <summary>
	/// Current state of the GUI
	/// </summary>
	protected State _state = State.NONE;
	
	/// <summary>
	/// Last state of the GUI
	/// </summary>
	protected State _lastState = State.NONE;
	
	/// <summary>
	/// The state drawing.
	/// </summary>
	protected DrawingState _stateDrawing;


	/// <summary>
	/// Manages the dictionary of elements.
	/// </summary>
	protected IDictionary<State, ArrayList> GUI_dictionary = new Dictionary<State, ArrayList> ();

	public enum DrawingState
	{
		ON_ENTER, /* Draw the GUI elements of the new state */
		ON_LEAVE,
		NONE,
	};
}
