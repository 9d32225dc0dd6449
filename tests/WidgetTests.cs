/*
 * Each test builds one widget, attaches it to a new GameObject through a Drawer component and
 * advances the host by frames. It then reads the first recorded GUI call to check the drawn rect,
 * alpha and label. Simulated clicks check visibility state and how often the callback fired.
 */
using UnityEngine;
using Xunit;

public class WidgetTests
{
	/// <summary>
	/// xUnit creates a new class instance per test, so this count starts at zero in each test.
	/// </summary>
	private int fired;

	private GUICall Show (PrilalioGUI element, int frames)
	{
		// The host is reset before the widget is attached, and only then are frames run and call
		// index 0 read.
		Host.Reset ();
		Host.Echo = false;
		new GameObject ("Widget").AddComponent<Drawer> ().element = element;
		Host.Frames (frames);
		return Host.GuiCalls [0];
	}

	private void Fire ()
	{
		fired++;
	}

	[Fact]
	public void ButtonFadesInByItsSpeedFitsItsTextureAndFiresOnceWhenFullyShown ()
	{
		Button button = new Button ("GUI/General/btn_cards_def", "GUI/General/btn_cards_active", 50, new Vector2 (0.5f, 0.5f), ALIGNMENT.CENTER, FIT.Width, 2, 2, Fire);
		button.loadTexturesFromResources ();
		GUICall call = Show (button, 15);
		Assert.Equal (0.5f, call.alpha, 2);
		Assert.Equal (DRAW_STATE.FADING, button.getVisibilityState ());
		Assert.Equal (new Rect (120, 340, 240, 120), call.rect);

		Host.Click (240, 400);
		Assert.Equal (0, fired);
		Host.Frames (16);
		Assert.Equal (DRAW_STATE.VISIBLE, button.getVisibilityState ());
		// Two clicks with no frame between them count once. The click at (10, 10) lies outside the
		// rect spanning x 120 to 360 and y 340 to 460, so it does not fire.
		Host.Click (240, 400);
		Host.Click (240, 400);
		Assert.Equal (1, fired);
		Host.Frame ();
		Host.Click (10, 10);
		Assert.Equal (1, fired);
		Host.Click (240, 400);
		Assert.Equal (2, fired);
	}

	[Theory]
	[InlineData (ALIGNMENT.TOP_LEFT, 240, 400)]
	[InlineData (ALIGNMENT.BOTTOM_RIGHT, -240, 160)]
	[InlineData (ALIGNMENT.TOP_CENTER, 0, 400)]
	[InlineData (ALIGNMENT.LEFT, 240, 280)]
	public void PanelIsPlacedByItsAlignmentAndHeightFit (ALIGNMENT align, float x, float y)
	{
		Panel panel = new Panel ("GUI/General/btn_cards_def", 30, new Vector2 (0.5f, 0.5f), align, FIT.Height, 60, 60);
		panel.loadTexturesFromResources ();
		GUICall call = Show (panel, 1);
		// Every alignment expects the same 480 by 240 size; only the position changes.
		Assert.Equal (new Rect (x, y, 480, 240), call.rect);
		Assert.Equal (1, call.alpha);
	}

	[Fact]
	public void TextButtonsFireOnAClickOnceShown ()
	{
		DButton dbutton = new DButton ("Go", 50, new Vector2 (0.5f, 0.5f), ALIGNMENT.CENTER, Fire);
		GUICall call = Show (dbutton, 20);
		Assert.Equal (new Rect (120, 340, 240, 120), call.rect);
		Assert.Equal ("Go", call.label);
		Host.Click (240, 400);
		Assert.Equal (1, fired);

		DebugButton debug = new DebugButton ("Debug", 50, 10, new Vector2 (0, 0), ALIGNMENT.TOP_LEFT, Fire);
		Show (debug, 30);
		Host.Click (10, 10);
		Assert.Equal (1, fired);
		// Clicking after the first 30 frames is expected not to fire; after 31 more frames it
		// fires.
		Host.Frames (31);
		Host.Click (10, 10);
		Assert.Equal (2, fired);
	}

	[Fact]
	public void SliderTakesTheClickedValue ()
	{
		Slider slider = new Slider ("GUI/General/slider_bar", "GUI/General/slider_thumb", 50, new Vector2 (0.5f, 0.5f), ALIGNMENT.CENTER, FIT.Width, 0, 0);
		slider.loadTexturesFromResources ();
		GUICall call = Show (slider, 1);
		Assert.Equal (new Rect (120, 388, 240, 24), call.rect);
		// The bar spans x 120 to 360, so x 300 gives (300 - 120) / 240 = 0.75.
		Host.Click (300, 400);
		Assert.Equal (0.75f, slider.getSliderValue (), 3);
		Host.Frame ();
		Assert.Equal (0.75f, slider.getSliderValue (), 3);
	}
}
