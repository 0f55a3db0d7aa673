/*
 * Draws a 0 to 1 progress value as a horizontal UI bar inside a maxWidth by maxHeight box,
 * resizing and shifting the main bar and, while it trails a drop, the flash bar. Awake sizes the
 * graphics, then rebuilds the segment dividers, then applies colours. A change of width or height
 * marks the dividers stale so they are rebuilt. Preset colours go into gradient components on the
 * main and back bars. While the full-flash state is on, the main bar shows a flat colour with its
 * gradient off.
 */
using UnityEngine;using UnityEngine.UI;using System.Collections;using System.Collections.Generic;[ExecuteInEditMode]
public class KJBar:KJBarBase{public float maxWidth=180;public float maxHeight=20;public BColor barColor;public Color flashFullColorOn;public Graphic mainBar;public Graphic backBar;public Graphic flashBar;public Graphic frame;public GameObject segmentPrefab;public GameObject segmentHolder;float previousWidth;float previousHeight;public int segments;int previousSegments;const float K_CLAMP_PERCENT=0.05f;[SerializeField]KJUIGradient mainGradient;[SerializeField]KJUIGradient backGradient;private void Update()
{}
/// <summary>
/// CalibrateSize must run before CalibrateSegments, because it sets previousSegments to -1 when the
/// size changed and so forces the divider rebuild.
/// </summary>
private void Awake()
{CalibrateSize();CalibrateSegments();CalibrateColor();}void CalibrateSegments()
{if(segments!=previousSegments)
{ClearSegments();if(segments>1)
{var increment=maxWidth/segments;var start=-maxWidth*0.5f;for(int i=0;i<segments;i++)
{if(i!=0)
{var nSegment=Instantiate(segmentPrefab);nSegment.name="Segment "+i;nSegment.transform.parent=segmentHolder.transform;var segmentGraphic=nSegment.GetComponent<Graphic>();segmentGraphic.rectTransform.localPosition=new Vector2(start+(i*increment),0);segmentGraphic.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical,maxHeight);segmentGraphic.transform.localScale=Vector3.one;}}}
// The loop skips i = 0, so it places segments - 1 dividers; with maxWidth 180 and 4 segments the
// increment is 45 and dividers sit at x = -45, 0 and 45. A count of 0 or 1 only clears the holder.
previousSegments=segments;}}private void ClearSegments()
{while(segmentHolder.transform.childCount>0)
{DestroyImmediate(segmentHolder.transform.GetChild(0).gameObject);}}public void SetSegments(int segments)
{this.segments=segments;CalibrateSegments();}void CalibrateSize()
{if(mainBar!=null)
{mainBar.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical,maxHeight);}
if(flashBar!=null)
{flashBar.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical,maxHeight);}
if(backBar!=null)
{backBar.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical,maxHeight);backBar.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal,maxWidth);}
if(frame!=null)
{frame.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical,maxHeight);frame.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal,maxWidth);}
// Comparing against the last calibrated size lets a width or height change invalidate the
// dividers, whose positions and heights depend on both.
SetBarSizeToProgress();if(previousWidth!=maxWidth||previousHeight!=maxHeight)
{previousSegments=-1;}
previousWidth=maxWidth;previousHeight=maxHeight;}public enum BColor
{Green,Blue,Red,Yellow,Pink,White,Black,Custom}
/// <summary>
/// Black has no case, so all four colours stay Color.black. Custom is left unassigned on purpose
/// and is never written below.
/// </summary>
public void CalibrateColor()
{Color topColor=Color.black;Color bottomColor=Color.black;Color backTopColor=Color.black;Color backBottomColor=Color.black;switch(barColor)
{case KJBar.BColor.Green:topColor=new Color(143f/255f,1,18f/255f,1);bottomColor=new Color(0,191f/255f,143f/255f,1);backTopColor=new Color(0.05f,61f/255f,41f/255f,1);backBottomColor=new Color(10f/255f,38f/255f,51f/255f,1);break;case KJBar.BColor.Yellow:topColor=new Color(1,212f/255f,34f/255f,1);bottomColor=new Color(1,133f/255f,0/255f,1);backTopColor=new Color(61f/255f,44f/255f,36f/255f,1);backBottomColor=new Color(34f/255f,8f/255f,8f/255f,1);break;case KJBar.BColor.Red:topColor=new Color(1,34f/255f,34f/255f,1);bottomColor=new Color(79f/255f,0/255f,54f/255f,1);backTopColor=new Color(0.3f,28f/255f,28f/255f,1);backBottomColor=new Color(18f/255f,0.01f,0.05f,1);break;case KJBar.BColor.Blue:topColor=new Color(21f/255f,245f/255f,1,1);bottomColor=new Color(21f/255f,0.43f,1,1);backTopColor=new Color(0.05f,51f/255f,107f/255f,1);backBottomColor=new Color(5f/255f,0.05f,33f/255f,1);break;case KJBar.BColor.Pink:topColor=new Color(1,191f/255f,239f/255f,1);bottomColor=new Color(244f/255f,61f/255f,1,1);backTopColor=new Color(107f/255f,0.05f,107f/255f,1);backBottomColor=new Color(28f/255f,5f/255f,33f/255f,1);break;case KJBar.BColor.White:topColor=Color.white;bottomColor=Color.white;backTopColor=Color.white;backBottomColor=Color.white;break;}
// While fullFlashState is on, gradients are not touched, so the flat flash colour is not
// overwritten. Both gradient components are fetched on first use.
if(barColor!=BColor.Custom&&!fullFlashState)
{if(mainGradient==null)
{mainGradient=mainBar.GetComponent<KJUIGradient>();}
mainGradient.topColor=topColor;mainGradient.bottomColor=bottomColor;mainBar.SetVerticesDirty();if(backGradient==null)
{backGradient=backBar.GetComponent<KJUIGradient>();}
backGradient.topColor=backTopColor;backGradient.bottomColor=backBottomColor;backBar.SetVerticesDirty();}}protected override void FullFlashOn()
{mainBar.color=flashFullColorOn;mainGradient.enabled=false;base.FullFlashOn();}protected override void FullFlashOff()
{mainGradient.enabled=true;base.FullFlashOff();}protected override void SetBarSizeToProgress()
{float currentValueClamped=(currentValue<K_CLAMP_PERCENT&&currentValue!=0)?K_CLAMP_PERCENT:currentValue;SetBarToValue(mainBar,currentValueClamped);if(flashDown&&flashBar!=null)
{SetBarToValue(flashBar,flashValue);}}void SetBarToValue(Graphic bar,float targetValue)
{var width=maxWidth*targetValue;bar.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal,width);var newMainBarPosition=bar.rectTransform.localPosition;float difference=((1-targetValue)*0.5f)*maxWidth;if(float.IsNaN(difference))
{difference=0;}
newMainBarPosition.x=-difference;bar.rectTransform.localPosition=newMainBarPosition;}}
