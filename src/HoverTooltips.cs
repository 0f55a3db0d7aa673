/*
 * Shows a tooltip panel that follows the mouse. Calibrate fills the header and body, sizes both
 * background images to fit the body text, and then calls Show. Show makes the object active and
 * registers Run with KJTime; Hide makes it inactive and removes Run. On each Run the target is
 * recomputed only if the mouse has moved, and the panel moves 30% of the remaining distance toward
 * it.
 */
using UnityEngine;
using UnityEngine.UI;

public class HoverTooltips : MonoBehaviour {
    private const float minPanelHeight = 70f;
    private const float margin = 30f;

    [SerializeField]
    protected Image backgroundImage;
    [SerializeField]
    protected Image bg;
    [SerializeField]
    protected Canvas canvas;

    private Vector3 targetMousePosition;
    private Vector3 targetPosition;
    private Vector3 currentPosition;

    protected float currentPanelHeight;
    [SerializeField]
    protected Text header;
    [SerializeField]
    protected Text body;

    protected float positonMargin;
    protected float offsetX = 15;
    protected float offsetY = 20;

	private Vector2 scale = Vector2.one;
	protected float panelDistance = 160;

    public Canvas mCanvas
    {
        get
        {
            if (canvas == null)
            {
                canvas = transform.parent.GetComponent<Canvas>();
            }
            return canvas;
        }
    }

    public void Initialize()
    {
        Hide();
    }

    public void Calibrate(GameObject gameObject, string header, string body)
    {
        this.header.text = header.ToUpper();
        this.body.text = body;
        // Panel height is the body's preferred height plus the 70-unit minimum; for example, a
        // body 40 high gives a 110-high panel.
        currentPanelHeight = this.body.preferredHeight + minPanelHeight;
        backgroundImage.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, currentPanelHeight);
        bg.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, currentPanelHeight);
        this.body.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, this.body.preferredHeight);
        KJMath.SetY(this.header.transform, (this.body.preferredHeight / 2) - margin);
        Show();
    }

    public void Show()
    {
        transform.localScale = Vector3.one;
        // If the panel is more than 500 units from the cursor, it jumps there instead of easing,
        // so it does not glide across the screen.
        if(Vector2.Distance(currentPosition, Input.mousePosition)>500)
        {
            Vector2 truPos = Input.mousePosition + new Vector3(-100, 0, 0);
            currentPosition = CalculateTruePosition(truPos);
            transform.position = currentPosition;
        }

        gameObject.SetActive(true);
        KJTime.Add(Run,0);
    }

    void Run()
    {
        TrackMousePosition();
        SmoothAnimateToTarget();
    }

    void TrackMousePosition()
    {
        if (Input.mousePosition == targetMousePosition)
        {
            return;
        }

        targetMousePosition = Input.mousePosition;
        targetPosition = CalculateTruePosition(targetMousePosition);
    }

    float ConvertScreenPositionToUIPosition(float target)
    {
        // Multiplies by the canvas scale factor so offsets given in reference units match screen
        // pixels.
        return target*mCanvas.scaleFactor;
    }

    void SmoothAnimateToTarget()
    {
        currentPosition = Vector3.Lerp(currentPosition, targetPosition, 0.3f);
        transform.position = currentPosition;
    }

    Vector2 CalculateTruePosition(Vector2 position)
    {
        // Chooses the side: near the left edge (x less than three scaled panel distances) dir is 1
        // and the panel goes to the right of the cursor; otherwise it goes to the left. With scale
        // 1 and x at 300, 300-480 is below 0, so the x offset is +(15+15+160)=190; at x 900 it is
        // -(15+160)=-175.
        int dir = position.x - ConvertScreenPositionToUIPosition(panelDistance*3) < 0 ? 1 : -1;
        float x = dir == -1 ? ConvertScreenPositionToUIPosition(dir * (offsetX + panelDistance)) : ConvertScreenPositionToUIPosition(dir * (offsetX + 15 + panelDistance));
        float y = ConvertScreenPositionToUIPosition(offsetY);

        return new Vector2(position.x + x, position.y + y);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
        KJTime.Remove(Run);
    }
}
