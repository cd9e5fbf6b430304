/*
 * Lets a horizontal ScrollRect drag a world-space object. Start sizes the ScrollRect's child
 * "rect" from the target's "sizer" sprite. Update turns that child's screen position into world
 * space and moves the target along x to follow it. The static scrollEnable switches scrolling and
 * following for every panel at once.
 */
using UnityEngine;
using UnityEngine.UI;

class ScrollPanel : MonoBehaviour
{
		public GameObject target;
		private Transform rect;
		private RectTransform rectTrans;
		private ScrollRect rectComponent;
		public static bool scrollEnable = true;
		private float width;

		SpriteRenderer sizerRenderer;
		float startXPos;
		bool isInit = false;
		float offset;

		void Start ()
		{
				Transform sizer = target.transform.Find ("sizer");
				sizerRenderer = sizer.GetComponent <SpriteRenderer> ();
				rectComponent = GetComponent <ScrollRect> ();
				rect = transform.Find ("rect");
				rectTrans = rect.GetComponent<RectTransform> (); 
		
				// The sprite's bounds size is converted as if it were a point, and its screen x,
				// doubled, becomes the scrolled width. The content is then placed half that width
				// along x.
				var scrollVector = Camera.main.WorldToScreenPoint (sizerRenderer.bounds.size);
				Vector2 size = new Vector2 (scrollVector.x * 2, rectTrans.sizeDelta.y);
				rectTrans.sizeDelta = size;
				width = size.x;
				Vector2 picPos = new Vector2 (rectTrans.sizeDelta.x / 2, rectComponent.content.anchoredPosition.y);
				rectComponent.content.anchoredPosition = picPos;

				startXPos = width / 2;

		}

		void Update ()
		{
				if (scrollEnable) {
						rectComponent.horizontal = true;
						// ScreenToWorldPoint reads z as a distance from the camera, so minus the
						// camera's z lands on the world plane z = 0 when the camera sits on the
						// negative z side.
						Vector3 finalPos = new Vector3 (rectTrans.transform.position.x, rectTrans.transform.position.y, -Camera.main.transform.position.z);
						Vector3 scrolledPos = Camera.main.ScreenToWorldPoint (finalPos);
						// The first scrolled frame records how far target's x lies from the scrolled
						// position. Every frame subtracts that offset from the scrolled position.
						if (!isInit) {
								isInit = true;
								offset = scrolledPos.x - target.transform.position.x;
						}
						Vector3 newTarget = new Vector3 (scrolledPos.x - offset, target.transform.position.y, target.transform.position.z);
						target.transform.position = newTarget;
				} else {
						// While disabled, horizontal drags are ignored and the target stays where
						// it is.
						rectComponent.horizontal = false;
				}
		}
}
