/*
 * Shakes one axis, or uniform scale, of a KJObject or GameObject around an anchor taken on Reset.
 * Each progress tick advances the sine phase by frequency × deltaTime and multiplies the magnitude
 * by the decay factor. It then writes anchor + sin(phase) × magnitude. Once the magnitude falls
 * under 0.1, it is zeroed and the tween completes and stops itself, ignoring the progress value.
 */
using UnityEngine;public class KJShakeTween:KJTween{private float magnitudeMax;private float magnitudeNow;private float shakeProgress;private float shakeFrequency;private float shakeDecay;private float shakeAnchor;private float currentShakeValue;private KJ.Axis shakeAxis;public KJShakeTween(){}
public void SetShake(float magnitude,float shakeFrequency,float shakeDecay,KJ.Axis shakeAxis){this.magnitudeMax=magnitude;this.shakeFrequency=shakeFrequency;this.shakeDecay=shakeDecay;this.shakeAxis=shakeAxis;magnitudeNow=magnitude;shakeProgress=0;}
/// <summary>
/// Magnitude is restored before base.Reset, and the anchor is captured afterwards from the object's
/// current value. The decay applies per call rather than per second: magnitude 2 with decay 0.9
/// reaches 0 on the 29th tick.
/// </summary>
public override void Reset(){magnitudeNow=magnitudeMax;base.Reset();SetAnchor();}protected override void OnProgress(float progress){shakeProgress+=shakeFrequency*TimeSpace.DeltaTime;magnitudeNow*=shakeDecay;if(magnitudeNow<0.1f)
{magnitudeNow=0f;}
currentShakeValue=shakeAnchor+Mathf.Sin(shakeProgress)*magnitudeNow;ApplyShake();if(kjObject!=null)
{kjObject.Project();}
base.OnProgress(progress);if(magnitudeNow==0f)
{OnComplete();Stop();}}private void SetAnchor(){if(gameObject==null&&kjObject==null)
{shakeAnchor=0;return;}
switch(shakeAxis)
{case KJ.Axis.X:if(kjObject!=null)
{shakeAnchor=kjObject.x;}
else
{shakeAnchor=gameObject.transform.localPosition.x;}
break;case KJ.Axis.Y:if(kjObject!=null)
{shakeAnchor=kjObject.y;}
else
{shakeAnchor=gameObject.transform.localPosition.y;}
break;case KJ.Axis.Z:if(kjObject!=null)
{shakeAnchor=kjObject.z;}
else
{shakeAnchor=gameObject.transform.localPosition.z;}
break;case KJ.Axis.Scale:if(kjObject!=null)
{shakeAnchor=kjObject.Scale;}
else
{shakeAnchor=gameObject.transform.localScale.x;}
break;}}private void ApplyShake(){if(gameObject==null&&kjObject==null)
{return;}
// The GameObject position is read, changed on one axis and written back whole. In the Scale case
// it is rewritten unchanged.
var localPos=Vector3.zero;if(gameObject!=null)
{localPos=gameObject.transform.localPosition;}
switch(shakeAxis)
{case KJ.Axis.X:if(kjObject!=null)
{kjObject.x=currentShakeValue;}
else
{localPos.x=currentShakeValue;}
break;case KJ.Axis.Y:if(kjObject!=null)
{kjObject.y=currentShakeValue;}
else
{localPos.y=currentShakeValue;}
break;case KJ.Axis.Z:if(kjObject!=null)
{kjObject.z=currentShakeValue;}
else
{localPos.z=currentShakeValue;}
break;case KJ.Axis.Scale:if(kjObject!=null)
{kjObject.Scale=currentShakeValue;}
else
{gameObject.transform.localScale=Vector3.one*currentShakeValue;}
break;}
if(gameObject!=null)
{gameObject.transform.localPosition=localPos;}}public override KJTween CopyTo(KJObject kjObject,KJTween tween=null){var tr=new KJShakeTween();tr.SetShake(magnitudeMax,shakeFrequency,shakeDecay,shakeAxis);base.CopyTo(kjObject,tr);return tr;}}
