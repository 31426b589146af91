/*
 * A UISprite subclass that adds no members and also runs in edit mode.
 */
using UnityEngine; 

[ExecuteInEditMode]
public class UICircleSprite : UISprite {
}
