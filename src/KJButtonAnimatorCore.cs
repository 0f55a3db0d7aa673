/*
 * Animates a button's scale and colour with a UI-timed Run callback that branches on state.
 * Pressing eases the size toward 0.95 and the colour toward holdColor. Releasing plays a damped
 * sine bounce around 1 while the colour returns to originalColor. None unregisters the callback.
 * Hover uses its own system-timed colour lerp and also swaps the cursor texture.
 */
using UnityEngine;using UnityEngine.UI;using UnityEngine.EventSystems;using System.Collections;using System.Collections.Generic;public class KJButtonAnimatorCore:MonoBehaviour{public enum State{None,Pressing,Releasing,}
State state;public bool enableHover;public bool animateColor=true;public bool animateSize=true;public Graphic targetGraphic;public GameObject targetObject;public Color holdColor=new Color(0,0,0,1);public Color originalColor=new Color(0,0,0,1);public Color activeColor=new Color(0,0,0,1);[HideInInspector]public Color currentColor;[SerializeField]Color hoverColor=new Color(0,0.15f,0.33f,1);float currentSize=1f;const float reducedSize=0.95f;const float enlargedSize=0.15f;float duration=0.5f;int fps=60;float incrementPerUpdate=0.075f;float sizeStep;float sizeMag;float t;bool isUp=true;public CursorMode cursorMode=CursorMode.Auto;public Vector2 hotSpot=Vector2.zero;private void Awake()
{if(animateColor)
{currentColor=originalColor;}
if(targetGraphic==null)
{targetGraphic=GetComponent<Graphic>();}
CalibrateColor();}GameObject TargetObject
{get{return targetObject;}}
public virtual void CalibrateSize()
{if(TargetObject!=null)
{TargetObject.transform.localScale=Vector3.one*currentSize;}}
public virtual void CalibrateColor()
{if(targetGraphic!=null&&animateColor)
{targetGraphic.color=currentColor;}}
public void ToPressed()
{if(state!=State.Pressing)
{KJTime.Add(KJTime.TimeSpaceType.UI,Run,gameObject);state=State.Pressing;}}
/// <summary>
/// The state check keeps repeated releases from restarting the bounce. With sizeStep at -1, the
/// first tick uses phase -0.65 and magnitude 0.1275, giving a size of about 0.923.
/// </summary>
public void ToReleased()
{if(state!=State.Releasing)
{sizeMag=enlargedSize;sizeStep=-1;KJTime.Add(KJTime.TimeSpaceType.UI,Run,gameObject);state=State.Releasing;}}
/// <summary>
/// activeColor is set only as the starting colour; the release then lerps it back to originalColor.
/// </summary>
public void OnActivate()
{currentColor=activeColor;ToReleased();}
public void OnUnable()
{}
/// <summary>
/// Size and colour are applied after the state step, so the frame that reaches None still writes
/// the final values.
/// </summary>
void Run()
{switch(state)
{case State.Pressing:RunToPressed();break;case State.Releasing:RunToReleased();break;case State.None:KJTime.Remove(Run);break;}
if(animateSize)
{CalibrateSize();}
if(animateColor)
{CalibrateColor();}}
/// <summary>
/// Pressing from size 1 shrinks the gap by 30% per tick: -0.05, -0.035, -0.0245, and so on. It
/// stops on the sixth tick, when the gap passes -0.01.
/// </summary>
public void Terminate()
{KJTime.Remove(Run);}void RunToPressed()
{var dif=reducedSize-currentSize;currentSize+=dif*0.3f;currentColor=Color.Lerp(currentColor,holdColor,0.3f);if(dif>-0.01f)
{state=State.None;}}
/// <summary>
/// sizeMag decays from 0.15 by 0.85 per tick, falling under 0.001 after about 31 ticks, when size
/// and colour snap to rest.
/// </summary>
void RunToReleased()
{sizeStep+=0.35f;sizeMag*=0.85f;currentSize=1+Mathf.Sin(sizeStep)*sizeMag;currentColor=Color.Lerp(currentColor,originalColor,0.2f);if(sizeMag<0.001f)
{currentSize=1;state=State.None;currentColor=originalColor;}}
/// <summary>
/// t moves by 0.075 per tick and is clamped to 0 to 1, so a full fade takes 14 ticks; the callback
/// removes itself at either end.
/// </summary>
void LerpColor()
{if(targetGraphic!=null)
{targetGraphic.color=Color.Lerp(originalColor,hoverColor,t);}
if(isUp)
{t+=incrementPerUpdate;}
else
{t-=incrementPerUpdate;}
t=Mathf.Clamp01(t);if(t==0||t==1)
{KJTime.Remove(LerpColor);}}
void LerpTo(bool direction)
{isUp=direction;KJTime.Add(KJTime.TimeSpaceType.System,LerpColor);}
public void HoverIn()
{if(!enableHover)
{return;}
Cursor.SetCursor(Profile.Singleton.globalManager.CursorTexture,hotSpot,cursorMode);LerpTo(true);}
public void HoverOut()
{if(!enableHover)
{return;}
Cursor.SetCursor(null,Vector2.zero,cursorMode);LerpTo(false);}}
