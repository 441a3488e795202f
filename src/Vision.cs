/*
 * Tracks which colliders near an object lie in a chosen field of view, a sphere, a diamond-shaped
 * solid or a frustum, and reports arrivals, stays and departures by messages. Search runs every
 * frame when allFrames is set, otherwise on a repeating timer. It takes an overlap sphere, keeps
 * tag matches, rejects targets whose segment to the shape's centre crosses a face triangle, drops
 * those behind blockers, and diffs the rest against the tracked list. AlgPlane supplies the face
 * triangles and their crossing test.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[AddComponentMenu("VisionSystem/Vision")]
public class Vision : MonoBehaviour
{
	public FieldOfVision fovType = FieldOfVision.Diamond;
	public Vector3 eyePosition = Vector3.zero;
	public MessageDirection msgDirection = MessageDirection.Self;
	public string tagMask = string.Empty;
	public float interval = 0.1f;
	public LayerMask visibleLayers;
	public LayerMask blockerLayers;
	public bool drawLinesDebug;
	public bool allFrames;
	/// <summary>
	/// Value of allFrames at the last Update, so changes to the flag can be detected.
	/// </summary>
	bool _allFrames;
	public bool boundBox;

	public Vector3 nearRectCenterOffset;
	public float nearRectWidth;
	public float nearRectHeight;

	public Vector3 farRectCenterOffset;
	public float farRectWidth;
	public float farRectHeight;

	public float distance;
	public float angleOfVision;
	/// <summary>
	/// Overlap radius, reset by whichever shape was last built.
	/// </summary>
	float _radius;

	public float sphereRadius;
	public Vector3 sphereOffset;

	/// <summary>
	/// Point inside the current shape; a target is outside when its segment to this point crosses a
	/// face.
	/// </summary>
	Vector3 _centerPoint;
	Vector3 _overlapSphereCenter;
	Transform me;
	List<Transform> _targetsInSight;
	readonly List<Transform> objectsInSightNow = new List<Transform>();
	List<Collider> lCol = new List<Collider>();
	readonly List<Transform> objectsNotInSight = new List<Transform>();

	#region Monobehaviour functions
	void Awake()
	{
		me = transform;
		_targetsInSight = new List<Transform>();
		_allFrames = allFrames;
		_radius = distance;
	}
	void Start()
	{
		if (!allFrames)
		{
			// OnEnable has already scheduled the timer; this keeps it to one.
			CancelInvoke("Search");
			InvokeRepeating("Search", 0f, interval);
		}
	}
	/// <summary>
	/// The timer is started or cancelled only when allFrames flips, so Search is not driven both
	/// ways at once.
	/// </summary>
	void Update()
	{
		if (!_allFrames && allFrames)
		{
			CancelInvoke("Search");
		}
		if (_allFrames && !allFrames)
		{
			InvokeRepeating("Search", 0f, interval);
		}
		if (allFrames)
		{
			Search();
		}
		_allFrames = allFrames;
	}
	#endregion
	/// <summary>
	/// Restarts the timer after interval changes, with the first call one interval later; ignored
	/// while allFrames is set.
	/// </summary>
	public void UpdateInterval()
	{
		if (!allFrames)
		{
			CancelInvoke("Search");
			InvokeRepeating("Search", interval, interval);
		}
	}
	/// <summary>
	/// Example: tracked {A, B}, and the overlap now finds {B, C}. A goes out in TargetOutOfSight, B
	/// is reported in TargetStillInSight, C in TargetInSight, and the tracked list becomes {B, C}.
	/// </summary>
	void Search()
	{
		objectsInSightNow.Clear();

		var eyePos = me.TransformPoint(eyePosition);
		var vPlanes = new List<AlgPlane>();

		switch (fovType)
		{
			// No planes here: everything the overlap returns is accepted.
			case FieldOfVision.Sphere:
				_centerPoint = me.TransformPoint(sphereOffset + eyePosition);
				_radius = sphereRadius;
				_overlapSphereCenter = _centerPoint;
				break;
			// The builders also set _centerPoint and _radius, which the overlap below uses.
			case FieldOfVision.Diamond:
				vPlanes = GetPlanesDiamond();
				_overlapSphereCenter = eyePos;
				break;
			case FieldOfVision.Frustum:
				vPlanes = GetPlanesFrustum();
				_overlapSphereCenter = me.TransformPoint(eyePosition + nearRectCenterOffset);
				break;
		}

		lCol.Clear();
		lCol = Physics.OverlapSphere(_overlapSphereCenter, _radius, visibleLayers).ToList();

		if (!string.IsNullOrEmpty(tagMask))
		{
			lCol.RemoveAll(c => c.tag != tagMask);
		}
		if (fovType == FieldOfVision.Sphere)
		{
			lCol.ForEach(col => { objectsInSightNow.Add(col.transform); });
		}
		else
		{
			if (boundBox)
			{
				// A target counts unless all eight box corners lie outside, so partly visible
				// objects are kept.
				foreach (var i in lCol)
				{
					// Bounds read at identity rotation fit the unrotated object; this path needs a
					// Renderer on each collider's object.
					var rot = i.transform.rotation;
					i.transform.rotation = Quaternion.Euler(0, 0, 0);
					var box = i.GetComponent<Renderer>().bounds;
					i.transform.rotation = rot;

					// Corners 0 to 3 take min y and 4 to 7 max y; the x and z edits below make all
					// eight distinct.
					var points = new Vector3[8];
					points[0] = box.min;
					points[1] = box.min;
					points[2] = box.min;
					points[3] = box.min;
					points[4] = box.max;
					points[5] = box.max;
					points[6] = box.max;
					points[7] = box.max;

					points[1].x = points[4].x;
					points[2].x = points[4].x;
					points[2].z = points[4].z;
					points[3].z = points[4].z;

					points[5].x = points[0].x;
					points[6].x = points[0].x;
					points[6].z = points[0].z;
					points[7].z = points[0].z;

					// MultiplyVector skips translation, so each corner's offset is turned by the
					// real rotation and re-anchored at the position.
					var rotatedMatrix = Matrix4x4.TRS(i.transform.position, rot, Vector3.one);
					int cornersOutside = 0;
					foreach (var p in points)
					{
						var targetPosition = rotatedMatrix.MultiplyVector(p - i.transform.position) + i.transform.position;
						if (vPlanes.Any(plane => { return plane.Cross(targetPosition, _centerPoint - targetPosition); }))
						{
							cornersOutside++;
						}
					}
					if (cornersOutside < 8)
					{
						objectsInSightNow.Add(i.transform);
					}
				}
			}
			else
			{
				foreach (var i in lCol)
				{
					var targetPosition = i.transform.position;

					var bCanBeOnScreen = true;

					if (vPlanes.Any(plane => { return plane.Cross(targetPosition, _centerPoint - targetPosition); }))
					{
						bCanBeOnScreen = false;
					}
					if (bCanBeOnScreen)
					{
						objectsInSightNow.Add(i.transform);
					}
				}
			}
		}

		objectsNotInSight.Clear();
		objectsNotInSight.AddRange(_targetsInSight.FindAll(t => { return !objectsInSightNow.Contains(t); }));

		if (blockerLayers > 0)
		{
			RaycastHit ray;
			foreach (var o in objectsInSightNow)
			{
				// A hit on anything but the target means a blocker lies between the eye and the
				// target's position.
				if (Physics.Linecast(eyePos, o.position, out ray, blockerLayers) && ray.transform != o)
				{
					// Blocked objects join this list; those never tracked leave it again below.
					objectsNotInSight.Add(o);
				}
			}
			objectsInSightNow.RemoveAll(objectsNotInSight.Contains);
			objectsNotInSight.RemoveAll(o => !_targetsInSight.Contains(o));
		}

		// Lost targets are dropped from tracking first, so TargetStillInSight lists only those
		// remaining.
		if (objectsNotInSight.Count > 0)
		{
			SendMsg("TargetOutOfSight", objectsNotInSight);
			_targetsInSight.RemoveAll(objectsNotInSight.Contains);
		}

		objectsInSightNow.RemoveAll(_targetsInSight.Contains);

		if (_targetsInSight.Count > 0)
		{
			// These lists are reused, so a receiver keeping one sees it change; this one gains the
			// new targets right after.
			SendMsg("TargetStillInSight", _targetsInSight);
		}

		if (objectsInSightNow.Count > 0)
		{
			SendMsg("TargetInSight", objectsInSightNow);
		}
		_targetsInSight.AddRange(objectsInSightNow);
	}
	/// <summary>
	/// DontRequireReceiver means an unhandled message raises no error.
	/// </summary>
	void SendMsg(string msg, List<Transform> obj)
	{
		switch (msgDirection)
		{
			case MessageDirection.Self:
				SendMessage(msg, obj, SendMessageOptions.DontRequireReceiver);
				break;
			case MessageDirection.Ancestors:
				SendMessageUpwards(msg, obj, SendMessageOptions.DontRequireReceiver);
				break;
			case MessageDirection.Children:
				BroadcastMessage(msg, obj, SendMessageOptions.DontRequireReceiver);
				break;
		}
	}
	List<AlgPlane> GetPlanesFrustum()
	{
		// Set here too since OnDrawGizmos calls this in the editor before Awake has run.
		me = transform;
		var nearPoint = me.TransformPoint(eyePosition + nearRectCenterOffset);
		var farPoint = me.TransformPoint(eyePosition + farRectCenterOffset);

		// p1 to p4 are the near rectangle's top-left, top-right, bottom-right and bottom-left
		// corners; the far rectangle's p5 to p8 run top-left, bottom-left, bottom-right,
		// top-right.
		var p1 = nearPoint + (me.up * nearRectHeight - me.right * nearRectWidth) / 2f;
		var p2 = nearPoint + (me.up * nearRectHeight + me.right * nearRectWidth) / 2f;
		var p3 = nearPoint + (-me.up * nearRectHeight + me.right * nearRectWidth) / 2f;
		var p4 = nearPoint + (-me.up * nearRectHeight - me.right * nearRectWidth) / 2f;

		var p5 = farPoint + (me.up * farRectHeight - me.right * farRectWidth) / 2f;
		var p6 = farPoint + (-me.up * farRectHeight - me.right * farRectWidth) / 2f;
		var p7 = farPoint + (-me.up * farRectHeight + me.right * farRectWidth) / 2f;
		var p8 = farPoint + (me.up * farRectHeight + me.right * farRectWidth) / 2f;
		// Average of the eight corners, used as the inside point for the crossing test.
		_centerPoint = (p1 + p2 + p3 + p4 + p5 + p6 + p8 + p7) / 8;
		// The overlap sphere, centred on the near rectangle, reaches the farthest corner.
		_radius = new[] { p1, p5, p6, p7, p8 }.Max(p => Vector3.Distance(nearPoint, p));
		// Twelve triangles, two for each of the six faces; an edge pair's order only flips the
		// normal's sign, which Cross does not depend on.
		var plane1 = new AlgPlane(p2 - p1, p4 - p1, p1);
		var plane2 = new AlgPlane(p4 - p3, p2 - p3, p3);
		var plane3 = new AlgPlane(p8 - p2, p3 - p2, p2);
		var plane4 = new AlgPlane(p3 - p7, p8 - p7, p7);
		var plane5 = new AlgPlane(p5 - p1, p2 - p1, p1);
		var plane6 = new AlgPlane(p2 - p8, p5 - p8, p8);
		var plane7 = new AlgPlane(p1 - p5, p6 - p5, p5);
		var plane8 = new AlgPlane(p1 - p6, p4 - p6, p6);
		var plane9 = new AlgPlane(p3 - p4, p6 - p4, p4);
		var plane10 = new AlgPlane(p6 - p7, p3 - p7, p7);
		var plane11 = new AlgPlane(p6 - p5, p8 - p5, p5);
		var plane12 = new AlgPlane(p8 - p7, p6 - p7, p7);
		if (drawLinesDebug)
		{
			Debug.DrawLine(p1, p2);
			Debug.DrawLine(p2, p3);
			Debug.DrawLine(p3, p4);
			Debug.DrawLine(p4, p1);

			Debug.DrawLine(p5, p6);
			Debug.DrawLine(p6, p7);
			Debug.DrawLine(p7, p8);
			Debug.DrawLine(p8, p5);

			Debug.DrawLine(p1, p5);
			Debug.DrawLine(p4, p6);
			Debug.DrawLine(p2, p8);
			Debug.DrawLine(p3, p7);
		}

		var vPlanes = new List<AlgPlane>
		{
			plane1,
			plane2,
			plane3,
			plane4,
			plane5,
			plane6,
			plane7,
			plane8,
			plane9,
			plane10,
			plane11,
			plane12
		};

		return vPlanes;
	}
	List<AlgPlane> GetPlanesDiamond()
	{
		me = transform;
		var eyePos = me.TransformPoint(eyePosition);

		// Example: angleOfVision 90 and distance 10 put rightDir about 7.07 forward and 7.07
		// right, while baseCenterPoint sits 10 forward, so the base bulges to a point and the
		// centre lands 5 ahead of the eye.
		var componentForward = me.forward * Mathf.Cos((Mathf.Deg2Rad * angleOfVision) / 2);
		var componentRight = me.right * Mathf.Sin((Mathf.Deg2Rad * angleOfVision) / 2);
		var componentUp = me.up * Mathf.Sin((Mathf.Deg2Rad * angleOfVision) / 2);

		var rightDir = (componentForward + componentRight).normalized * distance;
		var leftDir = (componentForward - componentRight).normalized * distance;
		var upDir = (componentForward + componentUp).normalized * distance;
		var downDir = (componentForward - componentUp).normalized * distance;

		var baseCenterPoint = eyePos + me.forward.normalized * distance;
		var rightPoint = eyePos + rightDir;
		var leftPoint = eyePos + leftDir;
		var upPoint = eyePos + upDir;
		var downPoint = eyePos + downDir;
		_centerPoint = (eyePos + baseCenterPoint) / 2;
		// Every corner lies exactly distance from the eye, so a sphere of that radius around the
		// eye covers the solid.
		_radius = distance;



		// Four side triangles meet at the eye and four base triangles meet at baseCenterPoint,
		// closing the solid.
		var pUpRight = new AlgPlane(upDir, rightDir, eyePos);
		var pRightDown = new AlgPlane(rightDir, downDir, eyePos);
		var pDownLeft = new AlgPlane(downDir, leftDir, eyePos);
		var pLeftUp = new AlgPlane(leftDir, upDir, eyePos);

		var pBaseUpRight = new AlgPlane(rightPoint - baseCenterPoint, upPoint - baseCenterPoint, baseCenterPoint);
		var pBaseRightDown = new AlgPlane(downPoint - baseCenterPoint, rightPoint - baseCenterPoint, baseCenterPoint);
		var pBaseDownLeft = new AlgPlane(leftPoint - baseCenterPoint, downPoint - baseCenterPoint, baseCenterPoint);
		var pBaseLeftUp = new AlgPlane(upPoint - baseCenterPoint, leftPoint - baseCenterPoint, baseCenterPoint);
		var vPlanes = new List<AlgPlane>();
		vPlanes.Add(pUpRight);
		vPlanes.Add(pRightDown);
		vPlanes.Add(pDownLeft);
		vPlanes.Add(pLeftUp);
		vPlanes.Add(pBaseUpRight);
		vPlanes.Add(pBaseRightDown);
		vPlanes.Add(pBaseDownLeft);
		vPlanes.Add(pBaseLeftUp);


		if (drawLinesDebug)
		{
			vPlanes.ForEach(p => { p.Draw(); });
		}
		return vPlanes;
	}

	#region Debug
	void OnDisable()
	{
		if (!_allFrames)
		{
			CancelInvoke("Search");
		}
	}
	void OnEnable()
	{
		if (!allFrames)
		{
			InvokeRepeating("Search", 0f, interval);
		}
	}
	void OnDrawGizmos()
	{
		Gizmos.DrawIcon(transform.TransformPoint(eyePosition), "eye.png");

		// Only outside play mode; while playing, Search builds and draws the planes. Calling a
		// builder here also overwrites _centerPoint and _radius.
		if (drawLinesDebug && !Application.isPlaying)
		{
			switch (fovType)
			{
				case FieldOfVision.Frustum:
					{
						GetPlanesFrustum();
						break;
					}
				case FieldOfVision.Diamond:
					{
						GetPlanesDiamond();
						break;
					}
			}
		}

		if (drawLinesDebug && (fovType == FieldOfVision.Sphere))
		{
			Gizmos.DrawWireSphere(transform.TransformPoint(eyePosition + sphereOffset), sphereRadius);
		}
	}
	#endregion
}
/// <summary>
/// A triangle: corner _point plus edge vectors _lhs and _rhs.
/// </summary>
public class AlgPlane
{
	Vector3 _lhs;
	Vector3 _rhs;
	Vector3 _normal;
	Vector3 _point;
	public AlgPlane(Vector3 lhs, Vector3 rhs, Vector3 point)
	{
		_lhs = lhs;
		_rhs = rhs;
		_point = point;
		_normal = Vector3.Cross(lhs, rhs).normalized;
	}

	/// <summary>
	/// Returns true when the segment from org to org + dir_not_normalized passes through the
	/// triangle. A segment parallel to the plane returns false.
	/// </summary>
	public bool Cross(Vector3 org, Vector3 dir_not_normalized)
	{
		var f = Vector3.Dot(dir_not_normalized, _normal);
		if (Mathf.Approximately(f, 0))
		{
			return false;
		}
		var a = Vector3.Dot(org, _normal);
		var b = -Vector3.Dot(_point, _normal);
		// Segment parameter where the plane is met: org (0,0,0), direction (0,0,2) and plane z = 1
		// give t = 0.5. Only values from 0 to 1, with a small tolerance, lie on the segment.
		var t = -(a + b) / f;
		if (t > -1e-6f && t < 1 + 1e-6f)
		{
			var v0 = _point;
			var v1 = _point + _rhs;
			var v2 = _point + _lhs;
			var v = org + dir_not_normalized * t;

			var v0_v2 = v2 - v0;
			var v0_v1 = v1 - v0;
			var v0_v = v - v0;

			var dot00 = Vector3.Dot(v0_v2, v0_v2);
			var dot01 = Vector3.Dot(v0_v2, v0_v1);
			var dot02 = Vector3.Dot(v0_v2, v0_v);

			var dot11 = Vector3.Dot(v0_v1, v0_v1);
			var dot12 = Vector3.Dot(v0_v1, v0_v);

			// Barycentric coordinates: u runs along _lhs and w along _rhs. The hit is inside when
			// both are non-negative and their sum is below 1, each with a small tolerance.
			var d = 1f / (dot00 * dot11 - dot01 * dot01);

			var u = (dot11 * dot02 - dot01 * dot12) * d;
			var w = (dot00 * dot12 - dot01 * dot02) * d;

			return u > -1e-6f && w > -1e-6 && u + w < 1 - 1e-6;
		}

		return false;
	}

	public void Draw()
	{
		Debug.DrawLine(_point, _point + _rhs, Color.white);
		Debug.DrawLine(_point, _point + _lhs, Color.white);
		Debug.DrawLine(_point + _rhs, _point + _lhs, Color.white);
	}
	public void Draw(Color c)
	{
		Debug.DrawLine(_point, _point + _rhs, c);
		Debug.DrawLine(_point, _point + _lhs, c);
		Debug.DrawLine(_point + _rhs, _point + _lhs, c);
	}
}
