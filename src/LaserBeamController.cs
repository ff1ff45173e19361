/*
 * Each frame, casts a ray along this object's forward axis up to _maxBeamLength and sets the
 * LineRenderer's second point to the hit distance, or to the full length on a miss. It moves the
 * end effect to the beam's end and damages a living player under the hit. The texture tiling grows
 * with beam length, and an optional UV offset scroll animates the texture. The start and end
 * effects are switched on and off with this component. Update runs AnimateUV, then the raycast and
 * damage step, then the optional debug ray.
 */
using UnityEngine;

[RequireComponent (typeof(LineRenderer))]
public class LaserBeamController : MonoBehaviour 
{
	public SharedData _data;

	public LayerMask _layerMask;

	public int _damage = 50;
	public float _beamScale;
	public float _maxBeamLength;
	public bool _isDebug;
	public bool _animateUV;
	public float _UVTime;

	public GameObject _endEffect;

	public GameObject _startVFX;

	// Stuff
	private LineRenderer m_lineRenderer;
	private Transform m_transform;
	private Transform m_endEffectTransform;

	// State
	private float m_beamLength;
	private float m_initialBeamOffset;
	private float m_animateUVTime;

	#region Monobehavior Functions
	void Awake() 
	{
		m_lineRenderer = GetComponent<LineRenderer>();
		m_transform = transform;

		if (_endEffect)
		{
			m_endEffectTransform = _endEffect.transform;
		}

		// Random phase between 0 and 5, added to every UV offset so separate beams do not scroll
		// their textures in step.
		m_initialBeamOffset = Random.Range(0f, 5f);
	}

	void OnEnable()
	{
		_startVFX.SetActive(true);
		_endEffect.SetActive(true);
	}

	void OnDisable()
	{
		_startVFX.SetActive(false);
		_endEffect.SetActive(false);
	}

	void Update() 
	{
		AnimateUV();
		RenderLaser();
		DrawRay();
	}
	#endregion Monobehavior Functions

	#region Helper Functions
	void RenderLaser() 
	{
		UpdateLength();
	}

	void UpdateLength() 
	{
		RaycastHit hit;
		// Tiling used on a miss, e.g. _maxBeamLength 20 and _beamScale 5 give 20 * 0.5 = 10
		// repeats along the beam.
		float textureScaleX = _maxBeamLength * (_beamScale/10);
		// If hits something, the raycast should all stop at the target position
		if (Physics.Raycast (m_transform.position, m_transform.forward, out hit, _maxBeamLength, _layerMask)) 
		{
			// Trigger colliders and the beam owner's own root are skipped. In that case the line
			// keeps its length from the last frame, while the tiling uses the full-length value.
			if (!hit.collider.isTrigger && hit.collider.gameObject != _data._root.gameObject)
			{
				m_beamLength = Vector3.Distance(m_transform.position, hit.point);
				m_lineRenderer.SetPosition (1, new Vector3 (0, 0, m_beamLength));

				textureScaleX = m_beamLength * (_beamScale/10);
				if (_endEffect)
				{
					// Pulled back 0.5 units toward the source so the effect sits in front of the
					// hit surface.
					m_endEffectTransform.position = hit.point - transform.forward * 0.5f;
				}
					
				// Runs every frame the beam rests on a target, so damage repeats each frame while
				// the player's life is above zero.
				PlayerLifeController player = hit.collider.GetComponentInChildren<PlayerLifeController>();
				if (player != null && player._data._currentLife > 0)
				{
					player.TakeDamage(_damage, transform.position, _data);
				}
			}
		}
		else 
		{
			m_beamLength = _maxBeamLength;
			m_lineRenderer.SetPosition (1, new Vector3 (0, 0, m_beamLength));

			if (_endEffect)
			{
				// On a miss the end effect rests at the tip of the full-length beam.
				m_endEffectTransform.position = transform.position + transform.forward * m_beamLength;
			}
		}

		// Encode length value into the tiling field of the texture
		m_lineRenderer.material.SetTextureScale ("_MainTex", new Vector2 (textureScaleX, 1));
	}

	void DrawRay()
	{
		if (_isDebug)
		{
			// Fixed 10-unit ray, independent of the rendered beam length.
			Vector3 dir = m_transform.TransformDirection(Vector3.forward) * 10f;
			Debug.DrawRay(m_transform.position, dir, Color.green);
		}
	}

	void AnimateUV()
	{
		if (_animateUV)
		{
			m_animateUVTime += Time.deltaTime;

			// Wraps the timer to 0 once it passes 1. With _UVTime 2, the offset climbs by up to 2
			// over about a second and then jumps back to the initial phase.
			if (m_animateUVTime > 1.0f)
			{
				m_animateUVTime = 0;
			}

			m_lineRenderer.material.SetTextureOffset ("_MainTex", new Vector2 (m_animateUVTime * _UVTime + m_initialBeamOffset, 0));
		}
	}
	#endregion
}
