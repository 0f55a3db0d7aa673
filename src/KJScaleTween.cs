/*
 * Scales a KJObject or GameObject uniformly from the scale it had when the target was set to a
 * target scale, linearly by tween progress. For a KJObject without automatic projection, it calls
 * Project after each update.
 */
using UnityEngine;public class KJScaleTween:KJTween{private float scaleFactor;private float startScale=1f;private float scaleTarget=1f;public KJScaleTween(){}
/// <summary>
/// When both objects are set, the start scale comes from kjObject; for a GameObject only the x
/// scale is read.
/// </summary>
public void SetScaleTarget(float endScale){scaleTarget=endScale;if(kjObject!=null)
{startScale=kjObject.Scale;}
else if(gameObject!=null)
{startScale=gameObject.transform.localScale.x;}
// With start 1, target 2 and progress 0.5, the scale is 1 + 0.5 × 1 = 1.5.
scaleFactor=scaleTarget-startScale;}protected override void OnProgress(float progress){base.OnProgress(progress);var scale=startScale+progress*scaleFactor;if(gameObject!=null)
{gameObject.transform.localScale=Vector3.one*scale;}
// SetScaleTarget runs after base.CopyTo, so the start scale is read from the object the copy then
// holds.
if(kjObject!=null)
{kjObject.Scale=scale;if(!kjObject.AutoProjection)
{kjObject.Project();}}}public override KJTween CopyTo(KJObject kjObject,KJTween tween=null){var tr=new KJScaleTween();base.CopyTo(kjObject,tr);tr.SetScaleTarget(scaleTarget);return tr;}public override KJTween CopyTo(GameObject gameObject,KJTween tween=null){var tr=new KJScaleTween();base.CopyTo(gameObject,tr);tr.SetScaleTarget(scaleTarget);return tr;}}
