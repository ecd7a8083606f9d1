/*
 * Drives a tank body in Unity from throttle and steering input. Boot caches the rigidbody, center
 * of mass and wheel references from Console and builds the wheel lists; after that, an owner calls
 * OnUpdate each frame and OnFixedUpdate each physics step. OnUpdate reads and shapes input, places
 * the visual wheels and track bones by raycast, turns the transform directly when transform
 * steering is active, measures forward speed and drives audio. OnFixedUpdate chooses between
 * transform steering and torque steering from the collision detector's state, then applies slope
 * force, motor, steering, damping and brake torque. Fields such as Velocity, Reversing, GasInput,
 * SteerInput and UseTorqueToSteer are written in one loop and read in the other.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;
using LeanCloud;
using UnityEngine;

public sealed class TankControlSystem : TankSystem
{
	/// <summary>
	/// One sample of requested turn rate, stamped with realtimeSinceStartup, so SteerTrans can
	/// replay the value from SteerDelay seconds earlier.
	/// </summary>
	[StructLayout(LayoutKind.Auto)]
	private struct State
	{
		public float Timestamp;

		public float AngleVelocity;
	}

	/// <summary>
	/// Set each physics step by EngineUseTorque: true when gas is negative and forward speed is
	/// below 1, which includes rolling forward slowly. It flips the sign of transform turns,
	/// selects the reverse torque curve and makes ApplyBrakeTorque release the brakes.
	/// </summary>
	[InspectorReadOnly(InspectorDiplayMode.Disable)]
	public bool Reversing;

	private Transform _com;

	private float _lastMass;

	/// <summary>
	/// Forward speed from the previous MeasureParameters call; Acceleration is the difference
	/// between the two readings.
	/// </summary>
	private float _lastVelocity;

	private Transform _tankTrans;

	[InspectorReadOnly(InspectorDiplayMode.Disable)]
	public float Acceleration;

	[InspectorReadOnly(InspectorDiplayMode.Disable)]
	public float AngleVelocity;

	[Header("刹车扭矩")]
	public float BrakeTorque = 5000f;

	/// <summary>
	/// Derived in GetInput as the magnitude of a negative gas value, so it lies in 0..1 and is
	/// non-zero only for negative gas.
	/// </summary>
	[Header("刹车输入[0,1]")]
	public float BrakeInput;

	[InspectorReadOnly(InspectorDiplayMode.Disable)]
	public float CurrentDampingRate;

	[Header("移动扭矩")]
	public float EngineTorque = 1176f;

	[Header("前进速度扭矩曲线")]
	public AnimationCurve EngineTorqueCurve;

	[Header("油门输入[-1,1]")]
	public float GasInput;

	[Header("前进输入曲线")]
	public AnimationCurve GasInputCurve = new AnimationCurve();

	[Header("小于这个值认为没有油门输入")]
	public float GasSmallValue = 0.001f;

	/// <summary>
	/// Counted in WheelsInit across both sides; it divides engine torque only when
	/// UseTotalTorqueCalculate is set.
	/// </summary>
	private int _powerWheelCount;

	[Header("坦克质量")]
	public float Mass = 4138f;

	private int _wheelCount;

	[Header("后退速度扭矩曲线")]
	public AnimationCurve ReverseEngineTorqueCurve;

	[Header("方向输入[-1,1]")]
	public float SteerInput;

	[Header("转向输入曲线")]
	public AnimationCurve SteerInputCurve = new AnimationCurve();

	[Header("前驱后驱四驱")]
	public DriveType DriveType;

	public UselessWheel[] UselessWheelsL;

	public UselessWheel[] UselessWheelsR;

	public FakeWheel[] FakeWheelsL;

	public FakeWheel[] FakeWheelsR;

	[Header("最大转速")]
	public float MaxAngleVelocity = 0.4f;

	[Header("阻尼率")]
	public float MaxDampingRate = 200f;

	[Header("动力轮最小转度")]
	public float MinRPMUselessWheel = 0.6f;

	[Header("承重最小转度")]
	public float MinRPMWheel = 0.4f;

	[Header("履带转速参数")]
	public float ModulusForTrack = 0.1f;

	[Header("前进最大速度")]
	public float MaxSpeed = 20f;

	[Header("后退最大速度")]
	public float MaxReverseSpeed = 8f;

	[Header("小于这个值认为没有转向输入")]
	public float SteerSmallValue = 0.01f;

	[Header("调节履带上下(贴地)")]
	public float TrackOffset = 0.06f;

	[Header("使用总扭矩计算")]
	public bool UseTotalTorqueCalculate;

	[Header("速度小值(有油门输入,但是速度一直小于这个值,撞墙了)")]
	public float VelocitySmallValue = 0.1f;

	[InspectorReadOnly(InspectorDiplayMode.Disable)]
	public float Velocity;

	public Wheel[] WheelsL;

	public Wheel[] WheelsR;

	[Header("绕中心旋转")]
	public bool RotateAroundCenter = true;

	/// <summary>
	/// Left wheels followed by right wheels, built by WheelsInit. It stays null until Boot runs,
	/// which is why StopTank checks it.
	/// </summary>
	private List<Wheel> _allWheel;

	[InspectorReadOnly(InspectorDiplayMode.Disable)]
	public float WheelMass;

	[InspectorReadOnly(InspectorDiplayMode.Disable)]
	public float WheelSpring;

	[InspectorReadOnly(InspectorDiplayMode.Disable)]
	public float WheelDamper;

	private Rigidbody _rigidbody;

	public float RigidbodyMaxAngularVelocity = 1f;

	private TankCollisionDetecter _collisionDetecter;

	/// <summary>
	/// Auto steering switches to torque steering once the detector reports at least this many
	/// touching buildings.
	/// </summary>
	private static int Judge_TouchBuildingCount = 4;

	private static float Judge_LastDetectTouchOtherTankTime = 0.5f;

	/// <summary>
	/// Seconds with no grounded wheel before DetectTouchGroundWheel asks the entity to move to a
	/// valid position.
	/// </summary>
	private static float Max_HangInAir = 1f;

	[InspectorReadOnly(InspectorDiplayMode.Disable)]
	public float AddRatio_Prop_Spd;

	[InspectorReadOnly(InspectorDiplayMode.Disable)]
	public float AddRatio_Prop_EngineTorque;

	[InspectorReadOnly(InspectorDiplayMode.Disable)]
	public float AddRatio_Prop_MaxAngleVelocity;

	[InspectorReadOnly(InspectorDiplayMode.Disable)]
	public float AddRatio_LowArmorSPD;

	[InspectorReadOnly(InspectorDiplayMode.Disable)]
	public float AddRatio_NearTarRotSPD;

	[InspectorReadOnly(InspectorDiplayMode.Disable)]
	public float AddRatio_MutiTarSPD;

	private float _tankWidth;

	/// <summary>
	/// Pivots on the tank's local x axis at plus or minus the track half-width, used when turning
	/// about one side instead of the center.
	/// </summary>
	private Vector3 _leftRotatePointInLocal;

	private Vector3 _rightRotatePointInLocal;

	[ShowInInspector("", false)]
	public float RealMaxSpeed
	{
		// Bonus ratios add together before scaling. For example, MaxSpeed 20 with ratios 0.1, 0
		// and 0.05 gives 20 × 1.15 = 23.
		get { return MaxSpeed * (1f + AddRatio_Prop_Spd + AddRatio_LowArmorSPD + AddRatio_MutiTarSPD); }
	}

	[ShowInInspector("", false)]
	public float RealMaxReverseSpeed
	{
		get { return MaxReverseSpeed * (1f + AddRatio_Prop_Spd + AddRatio_LowArmorSPD + AddRatio_MutiTarSPD); }
	}

	[ShowInInspector("", false)]
	public float RealMaxAngleVelocity
	{
		// Only the prop and near-target ratios affect turn rate. For example, 0.4 × (1 + 0.25) =
		// 0.5 rad/s.
		get { return MaxAngleVelocity * (1f + AddRatio_Prop_MaxAngleVelocity + AddRatio_NearTarRotSPD); }
	}

	[ShowInInspector("", false)]
	public float RealEngineTorque
	{
		get { return EngineTorque * (1f + AddRatio_Prop_EngineTorque); }
	}

	/// <summary>
	/// The order is required: the rigidbody setup reads _com and _tankTrans, and
	/// CalulateTankRotatePoint reads WheelsL[0], which WheelsInit creates.
	/// </summary>
	public override void Boot()
	{
		_tankTrans = Console.TankTrans;
		_rigidbody = Console.TankRigidbody;
		_collisionDetecter = Console.HierarchyKeeper.GetComponent<TankCollisionDetecter>();
		_com = Console.TankCOM;
		RigidbodyInit();
		WheelsInit();
		CalulateTankRotatePoint();
		Booted = true;
	}

	public override void Shutdown()
	{
		// Audio is muted and all wheels are locked, so a shut-down tank stops rolling under its
		// own colliders.
		base.Shutdown();
		StopAudio();
		StopTank();
	}

	public void StopTank()
	{
		if (_allWheel != null)
		{
			foreach (var w in _allWheel)
			{
				// int.MaxValue is converted to float, which gives effectively unlimited brake and
				// damping so the wheels hold still.
				w.Collider.motorTorque = 0;
				w.Collider.brakeTorque = int.MaxValue;
				w.Collider.wheelDampingRate = int.MaxValue;
			}
		}
	}

	private void RigidbodyInit()
	{
		SetupRigibodyProperties();
	}

	[InspectorButton(InspectorDiplayMode.Editor, "")]
	private void SetupRigibodyProperties()
	{
		// Drag and angular drag are zero, so speed is lost only through wheel damping, brakes, the
		// slope force and collisions.
		_rigidbody.mass = Mass;
		_rigidbody.drag = 0f;
		_rigidbody.angularDrag = 0f;
		_rigidbody.maxDepenetrationVelocity = RealMaxReverseSpeed;
		_rigidbody.maxAngularVelocity = RigidbodyMaxAngularVelocity;
		// The center-of-mass marker's local position is scaled component-wise by the tank's local
		// scale.
		_rigidbody.centerOfMass = Vector3.Scale(_com.localPosition, _tankTrans.localScale);
	}

	public void RefreshRigibodyProperties()
	{
		// Re-applies only the depenetration cap, computed from the current speed ratios.
		_rigidbody.maxDepenetrationVelocity = RealMaxReverseSpeed;
	}

	[InspectorButton(InspectorDiplayMode.Editor, "")]
	private void WheelsInit()
	{
		_allWheel = new List<Wheel>(Console.HierarchyKeeper.WheelCollidersL.Length
			+ Console.HierarchyKeeper.WheelCollidersR.Length);
		_powerWheelCount = _wheelCount = 0;

		WheelsL = new Wheel[Console.HierarchyKeeper.WheelCollidersL.Length];
		WheelsR = new Wheel[Console.HierarchyKeeper.WheelCollidersR.Length];
		for (var index = 0; index < WheelsL.Length; index++)
		{
			var wheel = new Wheel
			{
				Collider = Console.HierarchyKeeper.WheelCollidersL[index]
			};
			// Powered wheels are chosen per side: AWD powers every wheel, Front powers only index
			// 1 and Rear powers only index 0 on each side.
			if (DriveType == DriveType.AWD)
				wheel.IsPowerWheel = true;
			else if (DriveType == DriveType.Front)
				wheel.IsPowerWheel = index == 1;
			else if (DriveType == DriveType.Rear)
				wheel.IsPowerWheel = index == 0;
			_wheelCount++;
			if (wheel.IsPowerWheel) _powerWheelCount++;
			wheel.Collider.mass = WheelMass;
			// suspensionSpring is a struct, so it is copied, edited and assigned back; editing it
			// in place would not reach the collider.
			var spring = wheel.Collider.suspensionSpring;
			spring.spring = WheelSpring;
			spring.damper = WheelDamper;
			wheel.Collider.suspensionSpring = spring;
			WheelsL[index] = wheel;
		}
		_allWheel.AddRange(WheelsL);
		for (var index = 0; index < WheelsR.Length; index++)
		{
			var wheel = new Wheel
			{
				Collider = Console.HierarchyKeeper.WheelCollidersR[index]
			};
			if (DriveType == DriveType.AWD)
				wheel.IsPowerWheel = true;
			else if (DriveType == DriveType.Front)
				wheel.IsPowerWheel = index == 1;
			else if (DriveType == DriveType.Rear)
				wheel.IsPowerWheel = index == 0;
			_wheelCount++;
			if (wheel.IsPowerWheel) _powerWheelCount++;
			wheel.Collider.mass = WheelMass;
			var spring = wheel.Collider.suspensionSpring;
			spring.spring = WheelSpring;
			spring.damper = WheelDamper;
			wheel.Collider.suspensionSpring = spring;
			WheelsR[index] = wheel;
		}
		_allWheel.AddRange(WheelsR);

		FakeWheelsL = new FakeWheel[Console.HierarchyKeeper.WheelTransformL.Length];
		FakeWheelsR = new FakeWheel[Console.HierarchyKeeper.WheelTransformR.Length];
		// TrackBonesL is indexed in parallel with WheelTransformL, so each visual wheel drives the
		// track bone at the same index.
		for (var index = 0; index < Console.HierarchyKeeper.WheelTransformL.Length; index++)
		{
			var fakeWheel = new FakeWheel
			{
				WheelTrans = Console.HierarchyKeeper.WheelTransformL[index],
				BoneTrans = Console.HierarchyKeeper.TrackBonesL[index]
			};
			// Half the world-space mesh height, divided by the root's y scale, gives a radius in
			// unscaled units; later code multiplies it by the tank scale again.
			fakeWheel.Radius = fakeWheel.WheelTrans.GetComponent<MeshRenderer>().bounds.size.y / 2 /
			                   Console.HierarchyKeeper.Root.localScale.y;
			fakeWheel.SuspensionDistance = fakeWheel.Radius * 0.7f;
			// The rest position is raised by half the suspension travel, so the downward raycast
			// starts above the wheel's resting point.
			fakeWheel.LocalPosition = _tankTrans.InverseTransformPoint(fakeWheel.WheelTrans.position) +
			                          new Vector3(0, fakeWheel.SuspensionDistance / 2, 0);

			FakeWheelsL[index] = fakeWheel;
		}
		for (var index = 0; index < Console.HierarchyKeeper.WheelTransformR.Length; index++)
		{
			var fakeWheel = new FakeWheel
			{
				WheelTrans = Console.HierarchyKeeper.WheelTransformR[index],
				BoneTrans = Console.HierarchyKeeper.TrackBonesR[index]
			};
			fakeWheel.Radius = fakeWheel.WheelTrans.GetComponent<MeshRenderer>().bounds.size.y / 2 /
			                   Console.HierarchyKeeper.Root.localScale.y;
			fakeWheel.SuspensionDistance = fakeWheel.Radius * 0.7f;
			fakeWheel.LocalPosition = _tankTrans.InverseTransformPoint(fakeWheel.WheelTrans.position) +
			                          new Vector3(0, fakeWheel.SuspensionDistance / 2, 0);

			FakeWheelsR[index] = fakeWheel;
		}

		UselessWheelsL = new UselessWheel[Console.HierarchyKeeper.UselessGearTransformL.Length];
		UselessWheelsR = new UselessWheel[Console.HierarchyKeeper.UselessGearTransformR.Length];
		for (var index = 0; index < UselessWheelsL.Length; index++)
		{
			var uselessWheel = new UselessWheel
			{
				WheelTrans = Console.HierarchyKeeper.UselessGearTransformL[index]
			};
			uselessWheel.Radius = uselessWheel.WheelTrans.GetComponent<MeshRenderer>().bounds.size.y / 2 /
			                      Console.HierarchyKeeper.Root.localScale.y;
			UselessWheelsL[index] = uselessWheel;
		}
		for (var index = 0; index < UselessWheelsR.Length; index++)
		{
			var uselessWheel = new UselessWheel
			{
				WheelTrans = Console.HierarchyKeeper.UselessGearTransformR[index]
			};
			uselessWheel.Radius = uselessWheel.WheelTrans.GetComponent<MeshRenderer>().bounds.size.y / 2 /
			                      Console.HierarchyKeeper.Root.localScale.y;
			UselessWheelsR[index] = uselessWheel;
		}
	}

	private void CalulateTankRotatePoint()
	{
		// The half-width is the absolute local x of the first left wheel collider, so at least one
		// left collider must exist.
		_tankWidth = Mathf.Abs(_tankTrans.InverseTransformPoint(WheelsL[0].Collider.transform.position).x);
		_leftRotatePointInLocal = new Vector3(-_tankWidth, 0.0f, 0.0f);
		_rightRotatePointInLocal = new Vector3(_tankWidth, 0.0f, 0.0f);
	}

	private void GetInput()
	{
		// The curve is evaluated on the magnitude and the sign is restored, so the curve needs to
		// be defined only on 0..1. For example, −0.5 becomes −curve(0.5).
		GasInput = Console.GasInput < 0f ? -GasInputCurve.Evaluate(-Console.GasInput) : GasInputCurve.Evaluate(Console.GasInput);

		// Example: gas −0.6 gives BrakeInput 0.6, and gas 0.3 gives 0.
		BrakeInput = -Mathf.Clamp(GasInput, -1f, 0f);

		float tmpSteer = Console.SteerInput < 0f ? -SteerInputCurve.Evaluate(-Console.SteerInput) : SteerInputCurve.Evaluate(Console.SteerInput);

		// A non-zero TargetSteerInput overrides the player's steering.
		SteerInput = NoTargetSteerInput() ? tmpSteer : TargetSteerInput;
	}

	[InspectorButton(InspectorDiplayMode.Editor, "")]
	private void StartEngine()
	{
		// Gives a downward velocity change at a point behind the center of mass (ahead of it when
		// reversing), so the hull rocks as it pulls away. It scales with the magnitude of the gas.
		if (!UseStartEngineAnimation)
			return;
		var worldPos =
			_tankTrans.TransformPoint(_com.localPosition + (GasInput > 0f ? ForceOffset : ReverseForceOffset));
		var recoilForce = RecoilForce;
		var tmpForward = _tankTrans.forward;
		tmpForward.y = 0f;
		// The angle between forward and its flattened copy is the hull's pitch. Beyond
		// RecoilForceMaxAngle the push is zero, so it cannot act on steep slopes.
		if (Vector3.Angle(_tankTrans.forward, tmpForward) > RecoilForceMaxAngle)
			recoilForce = 0;
		_rigidbody.AddForceAtPosition(-_tankTrans.up * recoilForce * Mathf.Abs(GasInput), worldPos, ForceMode.VelocityChange);
	}

	[Range(0f, 0.8f)]
	[Header("转向延迟时间")]
	public float SteerDelay = 0.3f;

	[Header("引擎启动动画向下作用力")]
	public float RecoilForce = 3f;

	[Header("引擎前进启动动画向下作用位置")]
	public Vector3 ForceOffset = new Vector3(0f, 0.5f, -3f);

	[Header("引擎后退启动动画向下作用位置")]
	public Vector3 ReverseForceOffset = new Vector3(0f, 0.5f, 2f);

	[Header("引擎动画上坡限制角度")]
	public float RecoilForceMaxAngle = 20f;

	public bool UseStartEngineAnimation = true;

	/// <summary>
	/// −1 means the tank has not yet touched ground since it spawned; DetectTouchGroundWheel makes
	/// no reset while this is so.
	/// </summary>
	private float lastTouchGroundTime = -1f;

	private void Awake()
	{
		// Entity events restart or mute audio, and reset the air timer, only for this player's own
		// entity.
		Messenger<ObjectEntity>.AddListener("ObjectEntityInited", OnObjectEntityInited);

		Messenger<ObjectEntity>.AddListener("ObjectEntityDestroy", OnObjectEntityDestroy);
	}

	private void OnDestroy()
	{
		Messenger<ObjectEntity>.RemoveListener("ObjectEntityInited", OnObjectEntityInited);

		Messenger<ObjectEntity>.RemoveListener("ObjectEntityDestroy", OnObjectEntityDestroy);
	}

	public bool IsSlopeHack = true;

	[InspectorReadOnly(InspectorDiplayMode.Disable)]
	public float SlopeCounterforce;

	public float SlopeCounterforceScale = 1f;

	/// <summary>
	/// Pitch window in degrees in which SlopeHack applies force; outside it the angle is treated as
	/// zero.
	/// </summary>
	public Threshold SlopeLimit = new Threshold { Min = -90, Max = -2 };

	/// 振幅
	private float AngleVelocityScale
	{
		get
		{
			// A crowded tank turns at a tenth of its normal rate, whether it steers by transform
			// or by torque.
			if (_collisionDetecter != null)
				return _collisionDetecter.IsCrowded ? 0.1f : 1f;
			return 1f;
		}
	}


	/// <summary>
	/// Input is read first so that wheel animation, transform steering and effects all use this
	/// frame's values. Velocity is measured after them, so they use the previous reading.
	/// </summary>
	public void OnUpdate()
	{
		GetInput();
		WheelAlign();
		if (OpenSteer())
			SteerTrans();
		DoUpdateEffect();
		MeasureParameters();
		AudioUpdate();
		DetectTouchGroundWheel();
	}

	/// <summary>
	/// An active engine lock skips both the start-up push and EngineUseTorque, so motorTorque is
	/// not rewritten during the lock. Steering, slope, damping and brakes still run.
	/// </summary>
	public void OnFixedUpdate()
	{
		bool lockEngine = false;
		// lockEngine is set while the collision detector's engine lock time is still ahead.
		if (Time.time < _collisionDetecter.LockEngineUtil)
			lockEngine = true;
		if (!lockEngine)
		{
			//按下wasd或者任意方向键时触发   或者没有按下任意方向键  小车速度为0  下一帧发力
			if (GasInput > 0.0f && Mathf.Abs(Velocity) < 1.0f || GasInput < 0.0f && Mathf.Abs(Velocity) < 1.0f)
			{
				// This runs on every physics step while speed stays under 1 and gas is held, so
				// the push repeats until the tank gets moving.
				if (!NoGasInput())
				{
					StartEngine();
				}
			}
		}

		// steerMode 1 forces transform steering and 2 forces torque steering; any other value
		// picks the mode from collision state.
		if (steerMode == 1)
		{
			UseTorqueToSteer = false;
		}
		else if (steerMode == 2)
		{
			UseTorqueToSteer = true;
		}
		else
		{
			// While rotation is frozen, transform steering is used when pushed by a building, and
			// torque steering only if another tank was touched within the last 0.5 s.
			if (_collisionDetecter.IsFreezeRotation)
			{
				if (_collisionDetecter.IsBuildingExtrusion)
				{
					UseTorqueToSteer = false;
				}
				else
				{
					if (Time.time - _collisionDetecter.LastDetectTouchOtherTankTime > Judge_LastDetectTouchOtherTankTime)
					{
						UseTorqueToSteer = false;
					}
					else
					{
						UseTorqueToSteer = true;
					}
				}
			}
			else
			{
				// 如果一个很大的场景,但是遇到一个角落坦克转不弯.... 是否对角都有墙
				if (_collisionDetecter.TouchBuildingCount >= Judge_TouchBuildingCount ||
				    Time.time - _collisionDetecter.LastDetectTouchOtherTankTime < Judge_LastDetectTouchOtherTankTime)
				{
					// Torque steering is used when wedged against four or more buildings or after
					// a recent tank contact, letting physics resolve contacts that a direct
					// rotation would ignore.
					UseTorqueToSteer = true;
				}
				else
				{
					UseTorqueToSteer = false;
				}
			}
		}

		// Reversing, read by SlopeHack, is still the value set by the previous EngineUseTorque
		// call.
		SlopeHack();
		if (!lockEngine)
		{
			EngineUseTorque();
		}
		if (OpenSteer())
			SteerUseTorque();
		ApplyWheelDampingRate();
		Braking();
	}

	private bool OpenSteer()
	{
		// Steering stops entirely when NoSteer is set or while the detector's steer lock time is
		// still ahead.
		if (NoSteer)
			return false;
		if (Time.time < _collisionDetecter.LockSteerUtil)
			return false;

		return true;
	}

	public bool IsVelocitySmall()
	{
		return Mathf.Abs(Velocity) < VelocitySmallValue;
	}

	private bool NoGasInput()
	{
		return Mathf.Abs(GasInput) < GasSmallValue;
	}

	private bool NoSteerInput()
	{
		return Mathf.Abs(SteerInput) < SteerSmallValue;
	}

	private bool NoTargetSteerInput()
	{
		// The target override counts as absent only when TargetSteerInput is approximately zero,
		// unlike the threshold tests used for the player's input.
		return Mathf.Approximately(TargetSteerInput, 0f);
	}

	private bool NoInput()
	{
		return NoGasInput() && NoSteerInput();
	}

	private void MeasureParameters()
	{
		// Only the forward (local z) component of the rigidbody velocity counts, so sliding
		// sideways gives no Velocity.
		Velocity = _tankTrans.InverseTransformDirection(_rigidbody.velocity).z;
		Acceleration = (Velocity - _lastVelocity) / Time.fixedDeltaTime;
		_lastVelocity = Velocity;
	}

	private void SlopeHack()
	{
		if (!IsSlopeHack)
			return;

		// Pitch is normalized by Mathfx and its sign is flipped while reversing, so one SlopeLimit
		// window serves both directions.
		var angle = Mathfx.NormalizeAngleHalf(Console.TankTrans.eulerAngles.x);
		if (Reversing)
			angle *= -1f;
		if (angle > SlopeLimit.Max)
			angle = 0;
		else if (angle < SlopeLimit.Min)
			angle = 0;

		angle = Mathf.Abs(angle);
		// Example: Mass 4138, g 9.81 and angle 10° give 4138 × 9.81 × 0.174 ≈ 7060 N before
		// scaling.
		SlopeCounterforce = Mass * Mathf.Abs(Physics.gravity.y) * Mathf.Clamp01(Mathf.Sin(angle * Mathf.Deg2Rad));
		SlopeCounterforce *= SlopeCounterforceScale;
		// Multiplying by GasInput makes the force zero without throttle and reverses its sign with
		// the throttle, and it is applied along local −z.
		SlopeCounterforce *= GasInput;
		_rigidbody.AddRelativeForce(0, 0, -1f * SlopeCounterforce);
	}

	private void EngineUseTorque()
	{
		if (GasInput < 0 && Velocity < 1)
			Reversing = true;
		else
			Reversing = false;

		// Damping falls as throttle rises: gas 0 gives MaxDampingRate (200), gas 0.5 gives 100,
		// and full gas gives 0.
		CurrentDampingRate = Mathf.Lerp(MaxDampingRate, 0f, Mathf.Abs(GasInput));
		// In total-torque mode the torque is shared among the powered wheels and the damping among
		// all wheels. Otherwise each wheel gets the full values.
		var powerTorque = UseTotalTorqueCalculate ? RealEngineTorque / _powerWheelCount : RealEngineTorque;
		CurrentDampingRate = UseTotalTorqueCalculate ? CurrentDampingRate / _wheelCount : CurrentDampingRate;

		foreach (var w in WheelsL)
		{
			ApplyMotorTorque(w, powerTorque, true);
		}

		foreach (var w in WheelsR)
		{
			ApplyMotorTorque(w, powerTorque, false);
		}
	}

	private void ApplyWheelDampingRate()
	{
		foreach (var w in _allWheel)
		{
			w.Collider.wheelDampingRate = w.IsPowerWheel ? CurrentDampingRate : 0f;
		}
	}

	private void ApplyMotorTorque(Wheel w, float torque, bool leftSide)
	{
		var wc = w.Collider;

		// An airborne wheel gets no drive, so wheels that lose contact do not spin up.
		if (!wc.isGrounded)
			torque = 0;

		if (!Reversing)
		{
			var temporaryTorque = 0f;
			//如果到了碰撞状态后需要判断碰撞方向遍历的轮子一个反转一个正装
			if (UseTorqueToSteer)
			{
				// When torque steering from near standstill, steer input is added to the left side
				// and subtracted from the right. With gas 0 and steer 1, left gets +1 and right
				// −1, so the tank pivots in place.
				if (leftSide)
				{
					// 是不是速度为0的时候逻辑会比较简单一些。不管有没有遇到墙了，就按照油门输入控制最终的动力。下一帧让电脑再判断一次是否有碰撞发生.
					temporaryTorque = Mathf.Abs(Velocity) < VelocitySmallValue ? Mathf.Clamp(SteerInput, -1f, 1f) : 0f;
				}
				else
				{
					temporaryTorque = Mathf.Abs(Velocity) < VelocitySmallValue ? Mathf.Clamp(-SteerInput, -1f, 1f) : 0f;
				}
			}

			// The torque curve is sampled at the fraction of top speed. For example, speed 10 with
			// RealMaxSpeed 20 evaluates the curve at 0.5.
			torque *= Mathf.Clamp(GasInput + temporaryTorque, -1f, 1f)*EngineTorqueCurve.Evaluate(Velocity / RealMaxSpeed);
		}
		else
		{
			// BrakeInput is positive while reversing, so −BrakeInput gives a negative torque
			// scaled by the reverse curve at the fraction of reverse top speed.
			torque *= -BrakeInput * ReverseEngineTorqueCurve.Evaluate(Mathf.Abs(Velocity) / RealMaxReverseSpeed);
		}

		// Only powered wheels take the torque. Unpowered wheels keep whatever motorTorque they
		// had, and Torque records the applied value.
		if (w.IsPowerWheel)
			wc.motorTorque = w.Torque = torque;
	}

	[InspectorReadOnly(InspectorDiplayMode.Disable)]
	public bool UseTorqueToSteer;
	[InspectorReadOnly(InspectorDiplayMode.Disable)]
	public float TargetSteerInput;
	[Header("转向加速度")]
	public float StreeAcceleration = 1f;
	private float _lastAngleVelocity;
	/// <summary>
	/// Number of recent turn-rate values checked to tell whether the tank has just started turning.
	/// </summary>
	private const int SteerFrameCount = 3;
	private readonly float[] _historyAngleVelocity = new float[SteerFrameCount];
	/// <summary>
	/// Holds up to 60 samples with the newest at index 0; _timestampCount counts how many are
	/// valid.
	/// </summary>
	private readonly State[] _bufferedState = new State[60];
	private int _timestampCount;

	private bool _inStartSteerState;
	private float _startSteerTime;
	public bool NoSteer;

	public int steerMode;

	/// <summary>
	/// Turns the transform directly while torque steering is off. It ramps the turn rate toward the
	/// requested value, but when a turn starts from rest it first replays the rate requested
	/// SteerDelay seconds earlier, which gives a steering lag.
	/// </summary>
	private void SteerTrans()
	{
		if (!UseTorqueToSteer)
		{
			var angVelocity = SteerInput * RealMaxAngleVelocity * AngleVelocityScale;
			var state = new State
			{
				Timestamp = Time.realtimeSinceStartup,
				AngleVelocity = angVelocity
			};
			// Shifts every sample one slot older, dropping the oldest, so index 0 always holds the
			// newest.
			for (var i = _bufferedState.Length - 1; i >= 1; i--)
			{
				_bufferedState[i] = _bufferedState[i - 1];
			}
			_bufferedState[0] = state;
			_timestampCount = Mathf.Min(_timestampCount + 1, _bufferedState.Length);
			var initAngle = true;
			// The start state begins only when all recorded recent turn rates are approximately
			// zero, meaning the tank was not turning.
			for (var i = 0; i < SteerFrameCount; i++)
			{
				if (!Mathf.Approximately(_historyAngleVelocity[i], 0f))
				{
					initAngle = false;
				}
			}
			if (initAngle)
			{
				_inStartSteerState = true;
				_startSteerTime = Time.realtimeSinceStartup;
			}

			// During the first SteerDelay seconds, the newest sample at least SteerDelay old is
			// used. If none is old enough, AngleVelocity is left unchanged.
			if (_inStartSteerState && Time.realtimeSinceStartup - SteerDelay <= _startSteerTime)
			{
				for (var i = 0; i < _timestampCount; i++)
				{
					var ts = _bufferedState[i].Timestamp;
					if (ts <= Time.realtimeSinceStartup - SteerDelay)
					{
						AngleVelocity = _bufferedState[i].AngleVelocity;
						break;
					}
				}
			}
			else
			{
				_inStartSteerState = false;
				// The rate moves toward the target by StreeAcceleration per second and is clamped
				// so it never overshoots. With acceleration 1, frame time 0.02 s and target 0.4,
				// it rises 0.02 per frame and reaches 0.4 after 20 frames.
				var acceleration = StreeAcceleration;
				if (angVelocity < AngleVelocity)
					acceleration *= -1;
				AngleVelocity = _lastAngleVelocity + acceleration * Time.deltaTime;
				if (acceleration < 0)
				{
					if (AngleVelocity < angVelocity)
						AngleVelocity = angVelocity;
				}
				else
				{
					if (AngleVelocity > angVelocity)
						AngleVelocity = angVelocity;
				}
			}

			// The value is written to slot 0 and then the slots are shifted, which fills the
			// history the start-state test reads.
			_historyAngleVelocity[0] = AngleVelocity;
			for (var i = _historyAngleVelocity.Length - 1; i >= 1; i--)
			{
				_historyAngleVelocity[i] = _historyAngleVelocity[i - 1];
			}
			_lastAngleVelocity = AngleVelocity;
			// The rate is converted to degrees for this frame. For example, 0.4 rad/s × 57.3 ×
			// 0.02 s ≈ 0.46°.
			var angleValue = AngleVelocity * Mathf.Rad2Deg * Time.deltaTime;
			if (Mathf.Approximately(angleValue, 0f))
				return;
			// Turns happen about the tank's own origin unless side pivoting is chosen and no
			// target override is active. Reversing inverts the turn direction.
			if (RotateAroundCenter || !NoTargetSteerInput())
			{
				if (!Reversing)
				{
					_tankTrans.Rotate(0.0f, angleValue, 0.0f, Space.World);
				}
				else
				{
					_tankTrans.Rotate(0f, -angleValue, 0f, Space.World);
				}
			}
			else
			{
				if (!Reversing)
				{
					// Positive steer pivots around the right-side point and negative steer around
					// the left-side point.
					_tankTrans.RotateAround(SteerInput > 0.0f
						? _tankTrans.TransformPoint(_rightRotatePointInLocal)
						: _tankTrans.TransformPoint(_leftRotatePointInLocal), _tankTrans.up,
						angleValue);
				}
				else
				{
					_tankTrans.RotateAround(SteerInput > 0.0f
						? _tankTrans.TransformPoint(_rightRotatePointInLocal)
						: _tankTrans.TransformPoint(_leftRotatePointInLocal), _tankTrans.up,
						-angleValue);
				}

			}
		}
	}

	private void SteerUseTorque()
	{
		if (UseTorqueToSteer)
		{
			// Applies no torque once the local yaw rate reaches the crowd-scaled cap, so torque
			// steering cannot spin the tank faster than transform steering would.
			var angleV = Mathf.Abs(_tankTrans.InverseTransformDirection(_rigidbody.angularVelocity).y);

			if (angleV >= RealMaxAngleVelocity * AngleVelocityScale)
			{
				return;
			}

			var steerTorque = SteerTorque * AngleVelocityScale;

			if (RotateAroundCenter || !NoTargetSteerInput())
			{
				if (!Reversing)
				{
					// The local torque axis is mostly yaw, plus a roll term equal to the negated z
					// of the center of mass. It is applied as an instant change in angular
					// velocity.
					_rigidbody.AddRelativeTorque(
						new Vector3(0f, 1f, -_com.localPosition.z) * SteerInput * steerTorque,
						ForceMode.VelocityChange);
				}
				else
				{
					_rigidbody.AddRelativeTorque(
						new Vector3(0f, -1f, -_com.localPosition.z) * SteerInput * steerTorque,
						ForceMode.VelocityChange);
				}
			}
			else
			{
				if (!Reversing)
				{
					_rigidbody.AddRelativeTorque(
						(SteerInput > 0.0f ? _rightRotatePointInLocal + new Vector3(0f, 1f, -_com.localPosition.z) : _leftRotatePointInLocal + new Vector3(0f, 1f, -_com.localPosition.z)) *
						SteerInput * steerTorque, ForceMode.VelocityChange);
				}
				else
				{
					_rigidbody.AddRelativeTorque(
						(SteerInput > 0.0f ? _leftRotatePointInLocal + new Vector3(0f, 1f, -_com.localPosition.z) : _rightRotatePointInLocal + new Vector3(0f, 1f, -_com.localPosition.z)) *
						SteerInput * steerTorque, ForceMode.VelocityChange);
				}
			}

			// AngleVelocity is overwritten with the measured yaw rate, so the transform steering
			// ramp later starts from the real rate.
			AngleVelocity = _tankTrans.InverseTransformDirection(_rigidbody.angularVelocity).y;
		}
	}

	/// <summary>
	/// The same BrakeTorque goes to every wheel; ApplyBrakeTorque decides how much of it is kept.
	/// </summary>
	private void Braking()
	{
		foreach (var w in WheelsL)
		{
			ApplyBrakeTorque(w, BrakeTorque);
		}

		foreach (var w in WheelsR)
		{
			ApplyBrakeTorque(w, BrakeTorque);
		}
	}

	public float SteerTorque = 20f;
	public bool UseWheelAnimation = true;

	private void WheelAlign()
	{
		if (!UseWheelAnimation)
		{
			return;
		}

		// Each side's raycasts run every other frame, which halves the raycast count. The gear
		// wheels on both sides are updated every frame.
		if (Time.frameCount % 2 == 0)
		{
			WheelAlignOneSide(WheelSide.Left);
		}
		else
		{
			WheelAlignOneSide(WheelSide.Right);
		}

		UselessWheelAlignOnSide(WheelSide.Left);
		UselessWheelAlignOnSide(WheelSide.Right);
	}

	private void WheelAlignOneSide(WheelSide wheelSide)
	{
		var fakeWheels = wheelSide == WheelSide.Left ? FakeWheelsL : FakeWheelsR;
		foreach (var fakeWheel in fakeWheels)
		{
			var wheelTransform = fakeWheel.WheelTrans;
			var boneTransform = fakeWheel.BoneTrans;
			var center = _tankTrans.TransformPoint(fakeWheel.LocalPosition);
			// The ray reaches from the raised center through the suspension travel plus the
			// radius, scaled by the tank's y scale.
			var raycastDistance = (fakeWheel.SuspensionDistance + fakeWheel.Radius) * _tankTrans.localScale.y;
			var localRay = _tankTrans.up;
			var ray = -localRay;
			RaycastHit hit;
			// Hits on the tank's own colliders are ignored by comparing transform roots.
			if (Physics.Raycast(center, ray, out hit, raycastDistance) && hit.transform.root != _tankTrans)
			{
				wheelTransform.position = hit.point + localRay * fakeWheel.Radius * _tankTrans.localScale.y;
				boneTransform.position = hit.point + localRay * TrackOffset * _tankTrans.localScale.y;
			}
			else
			{
				// With no ground hit, the wheel hangs at full suspension travel and the bone sits
				// TrackOffset above the wheel's bottom.
				wheelTransform.position = center - localRay * fakeWheel.SuspensionDistance * _tankTrans.localScale.y;
				boneTransform.position = center - localRay * (fakeWheel.SuspensionDistance + fakeWheel.Radius - TrackOffset) * _tankTrans.localScale.y;
			}

			wheelTransform.rotation = _tankTrans.rotation * Quaternion.Euler(fakeWheel.RotationValue, 0f, 0f);

			// Revolutions per second are speed divided by circumference, signed by the throttle.
			// Speed 3.14 on a 0.5 radius gives 1 rev/s, and it is raised to MinRPMWheel whenever
			// gas is held.
			float velocity = Mathf.Sign(GasInput) * Mathf.Abs(Velocity) / (2f * Mathf.PI * fakeWheel.Radius);
			if (!NoGasInput() && Mathf.Abs(velocity) < MinRPMWheel)
			{
				velocity = Mathf.Sign(velocity) * MinRPMWheel;
			}

			if (NoGasInput())
			{
				// Without gas, the tracks spin from steering alone, in opposite directions on each
				// side. When turning about a side pivot, positive spin is clamped to 0, so only
				// backward spin shows.
				velocity = wheelSide == WheelSide.Left
					? Mathf.Clamp(SteerInput, -1f, RotateAroundCenter ? 1 : 0)
					: Mathf.Clamp(-SteerInput, -1f, RotateAroundCenter ? 1 : 0);
				velocity *= MinRPMWheel;
			}

			fakeWheel.RotationValue += velocity * 360 * Time.deltaTime;
		}
	}

	private void UselessWheelAlignOnSide(WheelSide wheelSide)
	{
		var uselessWheels = wheelSide == WheelSide.Left ? UselessWheelsL : UselessWheelsR;

		float maxVelocity = 0;

		foreach (var uselessWheel in uselessWheels)
		{
			float velocity = Mathf.Sign(GasInput) * Mathf.Abs(Velocity) / (2f * Mathf.PI * uselessWheel.Radius);
			// The gear wheels' minimum spin applies only while the tank is nearly stopped, such as
			// when pushing against a wall.
			if (!NoGasInput() && IsVelocitySmall() && Mathf.Abs(velocity) < MinRPMUselessWheel)
			{
				velocity = Mathf.Sign(velocity) * MinRPMUselessWheel;
			}
			if (NoGasInput())
			{
				velocity = wheelSide == WheelSide.Left
					? Mathf.Clamp(SteerInput, -1f, RotateAroundCenter ? 1 : 0)
					: Mathf.Clamp(-SteerInput, -1f, RotateAroundCenter ? 1 : 0);
				velocity *= MinRPMUselessWheel;
			}

			uselessWheel.RotationValue += velocity * 360 * Time.deltaTime;
			uselessWheel.WheelTrans.rotation = _tankTrans.rotation * Quaternion.Euler(uselessWheel.RotationValue, 0f, 0f);
			// The largest-magnitude gear speed, scaled by 0.6 and ModulusForTrack, sets the track
			// texture roll and particles for that side.
			var uv = velocity * 0.6f * ModulusForTrack;
			if (Mathf.Abs(uv) > Mathf.Abs(maxVelocity))
			{
				maxVelocity = uv;
			}
		}

		if (Console.EffectCtrl != null)
		{
			Console.EffectCtrl.UpdateTrackRoll(wheelSide, maxVelocity);
			Console.EffectCtrl.UpdateTackParticle(wheelSide, maxVelocity, Velocity);
		}
	}

	private void ApplyBrakeTorque(Wheel wheel, float torque)
	{
		// Braking input scales the brake while moving forward and releases it while reversing. Gas
		// or torque steering with any input releases it. With no input at all, the full
		// BrakeTorque holds the tank, e.g. 5000.
		if (BrakeInput > 0.01f && !Reversing)
		{
			torque = torque * BrakeInput;
		}
		else if (BrakeInput > 0.01f && Reversing)
		{
			torque = 0;
		}
		else if ((!NoGasInput() || UseTorqueToSteer) && !NoInput())
		{
			torque = 0;
		}

		wheel.Collider.brakeTorque = torque;
	}

	private void DoUpdateEffect()
	{
		if (Console.EffectCtrl != null)
		{
			Console.EffectCtrl.UpdateExhaust(true, GasInput, Velocity);
		}
	}

	private void DetectTouchGroundWheel()
	{
		int count = 0;
		foreach (var w in _allWheel)
		{
			if (w.Collider.isGrounded)
			{
				count++;
			}
		}

		// Any grounded wheel refreshes the timer; the reset below can happen only after the tank
		// has touched ground at least once.
		if (count > 0)
		{
			lastTouchGroundTime = Time.time;
		}
		else
		{
			if (lastTouchGroundTime > 0.0f && Time.time - lastTouchGroundTime > Max_HangInAir)
			{
				Console.Entity.TrySetToValidPos();
				// Moving the timer 5 s into the future means that, if the tank is still airborne,
				// the next reset comes about 6 s later rather than 1 s.
				lastTouchGroundTime = Time.time + 5f;
			}
		}
	}

	private void OnObjectEntityInited(ObjectEntity entity)
	{
		if (entity.Proxy.IsMyself)
		{
			// Clears the air timer so a newly spawned entity is not reset before it first lands.
			lastTouchGroundTime = -1f;
			StartAudioSource();
		}
	}

	private void OnObjectEntityDestroy(ObjectEntity entity)
	{
		if (entity.Proxy.IsMyself)
		{
			StopAudio();
		}
	}

	# region audio process
	private AudioSource myAudioSource;

	private float volumeVelocity = 0.0f;
	private float pitchVelocity = 0.0f;
	float speedProgress = 0;
	float targetPitch = 0;
	float targetVolume = 0;

	float initClipVolume = 1;

	private void StartAudioSource()
	{
		//判断是否开启音效, 未开启则直接返回
		if (!ProfileMgr.LocalSettings.SoundOn)
		{
			// With sound off the source is dropped, and AudioUpdate then returns early every
			// frame.
			myAudioSource = null;
			return;
		}
		if (myAudioSource == null)
		{
			// Reuses an AudioSource already on the object and adds one only when none exists.
			myAudioSource = GetComponent<AudioSource>();
			if (myAudioSource == null)
				myAudioSource = gameObject.AddComponent<AudioSource>();
		}
		//可以设置音量大小
		string filename = "TankMove";
		initClipVolume = AudioHelper.GetAudioVolume(filename);
		var clip = AudioHelper.GetAudioClip(filename);
		// Targets are computed before Play so the loop starts at the current speed's volume and
		// pitch instead of fading in from old values.
		CalcTargetAudioStatus();
		myAudioSource.loop = true;
		myAudioSource.clip = clip;
		myAudioSource.volume = targetVolume;
		myAudioSource.pitch = targetPitch;
		myAudioSource.mute = false;
		myAudioSource.Play();
	}

	private void AudioUpdate()
	{
		if (myAudioSource == null) return;

		CalcTargetAudioStatus();

		// Volume and pitch ease toward their targets over about 0.2 s, and the velocity fields
		// carry SmoothDamp's state between frames.
		myAudioSource.volume = Mathf.SmoothDamp(myAudioSource.volume, targetVolume, ref volumeVelocity, 0.2f);
		myAudioSource.pitch = Mathf.SmoothDamp(myAudioSource.pitch, targetPitch, ref pitchVelocity, 0.2f);
	}

	private void CalcTargetAudioStatus()
	{
		// Pitch runs from 1 at rest to 1.5 at top speed. At half of RealMaxSpeed it is 1.25, and
		// volume is the clip's base volume × 1.25.
		speedProgress = 1f + 0.5f * Mathf.Abs(Velocity) / RealMaxSpeed;
		targetPitch = speedProgress;
		targetVolume = initClipVolume * speedProgress;
	}

	private void StopAudio()
	{
		// Muting keeps the source and its clip so StartAudioSource can resume playback later.
		if (myAudioSource != null)
			myAudioSource.mute = true;
	}
	#endregion

}
