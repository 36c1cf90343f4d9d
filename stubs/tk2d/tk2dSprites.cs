// Stands in for 2D Toolkit's sprites (tk2dBaseSprite, tk2dSprite, tk2dClippedSprite, tk2dSlicedSprite): they keep what they would draw.
using UnityEngine;

public class tk2dBaseSprite : MonoBehaviour {

	// The sprite of the collection shown, by name.
	public string spriteName;
	public Color color = new Color(1f, 1f, 1f, 1f);
	public Vector3 scale = new Vector3(1f, 1f, 1f);

	public void SetSprite(string name) {
		spriteName = name;
	}
}

public class tk2dSprite : tk2dBaseSprite {
}

public class tk2dClippedSprite : tk2dBaseSprite {

	// The part of the sprite shown, in fractions of its width and height.
	public Rect ClipRect = new Rect(0f, 0f, 1f, 1f);
}

public class tk2dSlicedSprite : tk2dBaseSprite {

	// Size in pixels; the borders keep their size and the middle stretches.
	public Vector2 dimensions = new Vector2(50f, 50f);
}
