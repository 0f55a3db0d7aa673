/*
 * Interpolates a vector from a start to an end, setting currentVector by tween progress before the
 * base progress handling runs.
 */
using System;using System.Collections.Generic;using System.Linq;using System.Text;using UnityEngine;public class KJV3Tween:KJTween{private Vector3 startVector;private Vector3 endVector;protected Vector3 currentVector;protected Vector3 modVector;public KJV3Tween(){}
/// <summary>
/// SetTarget also stores the end-minus-start difference in modVector.
/// </summary>
public void SetTarget(Vector3 startPosition,Vector3 endPosition){this.startVector=startPosition;this.endVector=endPosition;modVector=endPosition-startPosition;}protected override void OnProgress(float progress){currentVector=Vector3.Lerp(startVector,endVector,progress);base.OnProgress(progress);}}
