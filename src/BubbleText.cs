/*
 * Runs a two-mesh speech bubble through SHOW, HIDING and HIDE. playText forces a pop-out and
 * stores the text, then show waits for that animation before it wraps the text into both meshes,
 * positions the bubble and plays popIn. An unforced hide waits delay seconds while the bubble is
 * shown, then waits out the animation before it plays popOut. Each wait loop ends as soon as
 * another call changes bubble_state.
 */
using UnityEngine;
using System.Collections;

public class BubbleText : MonoBehaviour {

	private TextMesh textMesh_1;
	private MeshRenderer meshRenderer_1;
	
	private TextMesh textMesh_2;
	private MeshRenderer meshRenderer_2;

	private Renderer render_1;
	private Renderer render_2;

	private state bubble_state;
	private string text;

	private float delay = 50.5f;
	private int words;
	private int letters;

	public int lines;
	public int max_letters;
	
	public float pos_x;
	public float pos_y;

	public readonly int line_letters = 20;
	public float camera_size = 20.0f;

	/// <summary>
	/// Needs children BubbleText_1 and BubbleText_2 under a root named BubbleText, or Find returns
	/// null and GetComponent throws.
	/// </summary>
	private void Awake()
	{
		// Buscamos los componentes de texto y de mesh de ambos textos
		this.textMesh_1 = GameObject.Find("BubbleText/BubbleText_1").GetComponent<TextMesh>();
		this.meshRenderer_1 = GameObject.Find("BubbleText/BubbleText_1").GetComponent<MeshRenderer>();

		this.textMesh_2 = GameObject.Find("BubbleText/BubbleText_2").GetComponent<TextMesh>();
		this.meshRenderer_2 = GameObject.Find("BubbleText/BubbleText_2").GetComponent<MeshRenderer>();
		
		render_1 = GameObject.Find("BubbleText/BubbleText_1").GetComponent<Renderer>();
		render_2 = GameObject.Find("BubbleText/BubbleText_2").GetComponent<Renderer>();
	}

	public void playText(string text)
	{
		// Setting HIDING first makes show's loop let popOut finish before popIn.
		StartCoroutine(hide(true));
		this.text = text;
		StartCoroutine(this.show());
	}
	
	public void setText(string text)
	{
		this.text = text;
	}
	
	/// <summary>
	/// Wraps at line_letters (20) by word: "aaaa bbbbbbbbbbbbbbbbbb" gives two lines, max_letters
	/// 19, the longest line counting a space after each word. A word longer than 20 stays on one line unbroken.
	/// </summary>
	public void actualizeText(string text)
	{
		textMesh_1.text = string.Empty;
		textMesh_2.text = string.Empty;
		
		max_letters = 0;
		words = 0;
		letters = 0;
		lines = 1;

		foreach(string word in text.Split(' '))
		{
			if(word.Length + letters > line_letters)
			{
				textMesh_1.text += "\n";
				textMesh_1.text += word + " ";

				textMesh_2.text += "\n";
				textMesh_2.text += word + " ";

				// The ended line is measured before letters restarts at the new word plus its
				// space.
				if(letters > max_letters) max_letters = letters;
				words = 1;
				letters = word.Length + 1;
				lines++;
			}
			else
			{
				words++;
				letters += word.Length + 1;

				textMesh_1.text += word + " ";
				textMesh_2.text += word + " ";
			}
		}
		// Counts the last line, which the loop only measures on a wrap.
		if(letters > max_letters) max_letters = letters;

		StartCoroutine(setPosition(this.pos_x, this.pos_y));
	}
	
	public void finished()
	{
		bubble_state = state.HIDE;
	}


	public IEnumerator show()
	{
		while(animation.isPlaying && bubble_state.Equals(state.HIDING))
		{
			yield return new WaitForEndOfFrame();
		}

		if(!text.Equals(string.Empty))
		{
			render_1.enabled = true;
			render_2.enabled = true;
			
			bubble_state = state.SHOW;
			actualizeText(text);
			animation.Play("popIn");
		}
	}

	public IEnumerator hide(bool force = false)
	{
		// Already hiding or hidden, so popOut is not replayed.
		if(bubble_state == state.HIDE || bubble_state == state.HIDING) yield break;

		if(force)
		{
			bubble_state = state.HIDING;
			animation.Play("popOut");
			yield break;
		}

		float time = 0.0f;
		while(time < delay && bubble_state == state.SHOW)
		{
			yield return new WaitForEndOfFrame();
			time += Time.deltaTime;
		}

		// A forced hide or finished() changed the state during the wait.
		if(bubble_state != state.SHOW) yield break;

		bubble_state = state.HIDING;
		
		while(animation.isPlaying && bubble_state.Equals(state.HIDING))
		{		
			yield return new WaitForEndOfFrame();
		}
		// Rechecked since a newer show may have set SHOW meanwhile.
		if(bubble_state.Equals(state.HIDING)) animation.Play("popOut");
	}
	
	/// <summary>
	/// Scales normalized coordinates by camera_size and widens x by the aspect ratio: 0.5, 0.5 on
	/// 1920x1080 gives about (17.8, 10, 1).
	/// </summary>
	public IEnumerator setPosition(float x, float y)
	{
		// Cambia la posición del texto
		transform.position = new Vector3(x * camera_size * ((float) Screen.width / Screen.height),
		                                 y * camera_size, 1.0f);
		yield break;
	}
	
	public void moveToPosition(float x, float y)
	{
		// Only stored; applied when actualizeText next calls setPosition.
		pos_x = x;
		pos_y = y;
	}
}
