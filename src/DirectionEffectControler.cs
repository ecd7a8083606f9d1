/*
 * Draws a row of arrows around the player's tank that bend along a quadratic Bezier curve to show
 * where the current steer and gas input will take it. Start places the anchor points from the
 * PlayerTankHierarchyKeeper offsets, builds two groups of five arrow instances and precomputes the
 * steer angle bands. Each Update reads input from TankConsole, picks an arrow type, reparents and
 * recolours the groups and sets the curve's width and height. It then recomputes the curve at most
 * once every CalculateBezierIntervalFrame frames and spaces the arrows along it. In sniper mode
 * the input is zeroed, so no arrows show.
 */
using UnityEngine;

public class DirectionEffectControler:MonoBehaviour
{
    private const int Num = 5;

    /// <summary>
    /// Minimum number of frames between curve recomputations; with 2 the curve is rebuilt at most
    /// every other frame.
    /// </summary>
    private static int CalculateBezierIntervalFrame = 2;

    private Transform[] _arrows;

    private Transform _arrows1;

    private Transform _arrows2;

    private ArrowType _arrowType = ArrowType.None;

    /// <summary>
    /// Set only after the arrows are built; Update returns at once while false, so a missing prefab
    /// disables the whole effect.
    /// </summary>
    private bool _inited;

    private Vector2 _input;

    private Vector3[] _points;

    private Color _oldColor = Color.white;

    public Material ArrorMaterial;

    public GameObject ArrorPrefab;

    public Transform BackPoint;

    public float FirstLevelDegree = 20f;

    public Transform FrontPoint;

    public float Height = 7.6f;

    public Transform LT;

    public int LineNum = 50;

    /// <summary>
    /// Frame of the last curve rebuild; Start and Update reset it to -1000, so the first frame that
    /// shows arrows rebuilds the curve at once.
    /// </summary>
    private int lastCalculateBezierFrame;

    public Transform RB;

    public Transform RT;

    public Transform LB;

    private Color _greenColor = new Color32(180, 255, 10, 255);

    private Color _yellowColor = Color.yellow;

    private int _colorPropertyId;

    public float MaxWdith = 6f;

    /// <summary>
    /// Six descending angle thresholds in degrees, built by InitDegreeLevel and used by
    /// GetSteerfactorByInput to snap steering into bands.
    /// </summary>
    private float[] _steerLevels;

    private float _width;

    private void Start()
    {
        _colorPropertyId = Shader.PropertyToID("_Color");
        InitArrowData();
        InitDegreeLevel();
        var tankHierarchyKeeper = GetComponentInParent<PlayerTankHierarchyKeeper>();
        // A 2-unit margin pushes every anchor point beyond the tank's bounds, and all anchors sit
        // 0.2 above the bottom offset.
        var num = 2f;
        var num2 = tankHierarchyKeeper.BottomOffsetY + 0.2f;
        FrontPoint.localPosition = new Vector3(0f, num2, tankHierarchyKeeper.FrontOffsetZ + num);
        BackPoint.localPosition = new Vector3(0f, num2, tankHierarchyKeeper.BackOffsetZ - num);
        // The side anchors sit a quarter of the tank length ahead of and behind the centre, e.g.
        // FrontOffsetZ 4 and BackOffsetZ -4 give z = ±2.
        var num3 = (tankHierarchyKeeper.FrontOffsetZ - tankHierarchyKeeper.BackOffsetZ) / 4f;
        LT.localPosition = new Vector3(-tankHierarchyKeeper.OffsetX - num, num2, num3);
        RT.localPosition = new Vector3(tankHierarchyKeeper.OffsetX + num, num2, num3);
        LB.localPosition = new Vector3(-tankHierarchyKeeper.OffsetX - num, num2, -num3);
        RB.localPosition = new Vector3(tankHierarchyKeeper.OffsetX + num, num2, -num3);
        lastCalculateBezierFrame = -1000;
    }

    private void InitArrowData()
    {
        if (ArrorPrefab == null)
        {
            Debug.LogError("the ArrowwPrefab is null!!!");
            return;
        }
        // Holds the sampled curve points in local space; CalculateBezier writes the first LineNum
        // entries.
        _points = new Vector3[LineNum * 2];
        // Indices 0–4 belong to the group under _arrows1 and 5–9 to the group under _arrows2;
        // CalculateBezier sets index n and n+5 to the same local pose.
        _arrows = new Transform[10];
        _arrows1 = new GameObject("Arrors_1").transform;
        _arrows2 = new GameObject("Arrors_2").transform;
        _arrows1.SetFather(FrontPoint);
        _arrows2.SetFather(RB);
        for (var i = 0; i < 5; i++)
        {
            _arrows[i] = Instantiate(ArrorPrefab).transform;
            _arrows[5 + i] = Instantiate(ArrorPrefab).transform;
            _arrows[i].name = "arrow_" + i;
            _arrows[5 + i].name = "arrow_" + (5 + i);
            _arrows[i].SetFather(_arrows1);
            _arrows[5 + i].SetFather(_arrows2);
        }
        _inited = true;
    }

    private void InitDegreeLevel()
    {
        _steerLevels = new float[6];
        // With the default FirstLevelDegree of 20: num = 55 and the step is (55 - 15) / 4 = 10, so
        // the levels are 75, 55, 45, 35, 25, 15.
        var num = 75f - FirstLevelDegree;
        var num2 = (num - 15f) / 4f;
        _steerLevels[0] = 75f;
        _steerLevels[1] = num;
        for (var i = 2; i < 6; i++)
        {
            _steerLevels[i] = _steerLevels[i - 1] - num2;
        }
    }

    private void Update()
    {
        if (!_inited)
        {
            return;
        }
        _input.x = MonoSingleton<TankConsole>.Inst.SteerInput;
        _input.y = MonoSingleton<TankConsole>.Inst.GasInput;
        if (MonoSingleton<TankConsole>.Inst.InSniperMode)
        {
            _input.x = _input.y = 0f;
        }
        UpdateArrowType();
        UpdateWidthAndHeightByAt();
        if (_arrowType != ArrowType.None)
        {
            // Throttles the Bezier rebuild; the arrows keep their previous placement on skipped
            // frames.
            if (Time.frameCount - lastCalculateBezierFrame >= CalculateBezierIntervalFrame)
            {
                lastCalculateBezierFrame = Time.frameCount;
                CalculateBezier();
            }
            return;
        }
        lastCalculateBezierFrame = -1000;
    }

    private void UpdateWidthAndHeightByAt()
    {
        // Sign applied to Height: 1 puts the curve ahead of the tank and -1 for Back puts it
        // behind.
        var num = 1;
        switch (_arrowType)
        {
            case ArrowType.Front:
                SetArrowColor(_greenColor);
                _arrows1.SetFather(FrontPoint);
                break;
            case ArrowType.Back:
                num = -1;
                SetArrowColor(_yellowColor);
                _arrows1.SetFather(BackPoint);
                break;
            case ArrowType.Middle:
                SetArrowColor(_greenColor);
                PlaceArrowOnMiddle();
                break;
        }
        // Middle gets its width from PlaceArrowOnMiddle. Height is re-signed in place each frame
        // but keeps its magnitude.
        if (_arrowType != ArrowType.Middle)
        {
            _width = Mathf.Abs(MaxWdith) * GetSteerfactorByInput();
            Height = Mathf.Abs(Height) * num;
        }
        _arrows1.gameObject.SetActive(_arrowType != ArrowType.None);
        // The second group is shown only for Middle, where it mirrors the first group at the
        // opposite corner.
        _arrows2.gameObject.SetActive(_arrowType == ArrowType.Middle);
    }

    /// <summary>
    /// Turns steer input x into the angle acos(x) in degrees, folds angles above 90 back into 0–90
    /// while keeping the sign, and snaps the angle to the lower bound of its band. With the default
    /// levels, x = 0.5 gives 60°, which falls in (55, 75], so the result is cos 55° ≈ 0.574; x =
    /// -0.5 gives -0.574. Angles above 75° or at or below 15° match no band, and x is returned
    /// unchanged.
    /// </summary>
    private float GetSteerfactorByInput()
    {
        var num = _input.x;
        var num2 = num;
        var num3 = 57.29578f * Mathf.Acos(num);
        var num4 = 1;
        if (num3 > 90f)
        {
            num3 = 180f - num3;
            num4 = -1;
        }
        for (var i = 1; i < _steerLevels.Length; i++)
        {
            if (num3 <= _steerLevels[i - 1] && num3 > _steerLevels[i])
            {
                num2 = Mathf.Cos(0.017453292f * _steerLevels[i]) * num4;
                break;
            }
        }
        return num2;
    }

    private void SetArrowColor(Color color)
    {
        // Writes the material only when the colour changes; the change shows on every renderer
        // that uses ArrorMaterial.
        if (ArrorMaterial != null && color != _oldColor)
        {
            _oldColor = color;
            ArrorMaterial.SetColor(_colorPropertyId, color);
        }
    }

    private void PlaceArrowOnMiddle()
    {
        // Turning on the spot: left steer uses the LT/RB corners with a negative half width, and
        // right steer uses RT/LB, so the two groups sit at diagonal corners.
        var flag = _input.x < 0f;
        Height = Mathf.Abs(Height);
        if (flag)
        {
            _width = -MaxWdith * 0.5f;
            _arrows1.SetFather(LT);
            _arrows2.SetFather(RB);
        }
        else
        {
            _width = MaxWdith * 0.5f;
            _arrows1.SetFather(RT);
            _arrows2.SetFather(LB);
        }
    }

    private void UpdateArrowType()
    {
        var y = _input.y;
        var x = _input.x;
        // Both axes under 0.1 form a dead zone. Beyond it, 1.401298E-45 is the smallest positive
        // float, so the tests mean any positive gas gives Front, any negative gas gives Back, and
        // exactly zero gas with steer gives Middle. Gas 0.05 with steer 0.5 therefore gives Front.
        if (Mathf.Abs(y) < 0.1f && Mathf.Abs(x) < 0.1f)
        {
            _arrowType = ArrowType.None;
            return;
        }
        if (y > 1.401298E-45f)
        {
            _arrowType = ArrowType.Front;
            return;
        }
        if (y < -1.401298E-45f)
        {
            _arrowType = ArrowType.Back;
            return;
        }
        if (Mathf.Abs(y) <= 1.401298E-45f && Mathf.Abs(x) > 1.401298E-45f)
        {
            _arrowType = ArrowType.Middle;
            return;
        }
        _arrowType = ArrowType.None;
    }

    private void CalculateBezier()
    {
        // Curve depth is Height shortened by 0.4 times the width, e.g. Height 7.6 and width 3 give
        // 6.4. For Back, Height is negative, so adding brings it to -6.4.
        var num = Height - Mathf.Abs(_width) * 0.4f;
        if (_arrowType == ArrowType.Back)
        {
            num = Height + Mathf.Abs(_width) * 0.4f;
        }
        var zero = Vector3.zero;
        // The control point sits near the centre line and the end point is offset by the full
        // width, so the curve runs straight first and bends toward the end.
        var vector = new Vector3(_width * 0.1f, 0f, num);
        var vector2 = new Vector3(_width, 0f, num);
        if (_arrowType == ArrowType.Middle)
        {
            // For Middle the control point sits at 0.6 of Height, which makes the turn tighter.
            vector.z = Height * 0.6f;
        }
        var num2 = 0f;
        for (var i = 0; i < LineNum; i++)
        {
            // t runs from 0 up to (LineNum-1)/LineNum and never reaches 1, so the last sample
            // stops just short of the end point. The three Lerps are de Casteljau's construction
            // of the quadratic curve, and num2 adds up the polyline length.
            var t = i / (float)LineNum;
            var a = Vector3.Lerp(zero, vector, t);
            var b = Vector3.Lerp(vector, vector2, t);
            _points[i] = Vector3.Lerp(a, b, t);
            if (i > 0)
            {
                num2 += Vector3.Distance(_points[i - 1], _points[i]);
            }
        }
        // The first gap is a quarter of the length, and each later gap shrinks by 0.12, so the
        // arrows crowd toward the curve's end.
        var num3 = num2 / 4f;
        var num4 = 0f;
        var num5 = 0;
        var num6 = 0.12f;
        // The first arrow sits at the curve start, with its yaw set to the signed XOZ angle from
        // forward to the first segment.
        _arrows[num5].localPosition = _points[0];
        var vector3 = _points[1] - _points[0];
        var signedAngle = MathUtil.GetSignedAngle(Vector3.forward, vector3, CoordinatePlane.XOZ);
        var localEulerAngles = Vector3.zero;
        localEulerAngles.y = signedAngle;
        _arrows[num5++].localEulerAngles = localEulerAngles;
        for (var j = 0; j < _points.Length - 1; j++)
        {
            vector3 = _points[j + 1] - _points[j];
            var magnitude = vector3.magnitude;
            num4 += magnitude;
            // When the accumulated length passes the current gap, up to four more arrows (and
            // their mirrors at n+5) are placed at the segment start. The overshoot is carried into
            // the next gap.
            if (num4 > num3 && num5 < 5)
            {
                signedAngle = MathUtil.GetSignedAngle(Vector3.forward, vector3, CoordinatePlane.XOZ);
                localEulerAngles = Vector3.zero;
                localEulerAngles.y = signedAngle;
                _arrows[num5].localPosition = _points[j];
                _arrows[num5 + 5].localPosition = _points[j];
                _arrows[num5].localEulerAngles = localEulerAngles;
                _arrows[num5 + 5].localEulerAngles = localEulerAngles;
                num4 -= num3;
                num5++;
                num3 -= num6;
            }
        }
    }

    /// <summary>
    /// Debug helper that draws the points as a line strip in world space, using origion's position
    /// and rotation but not its scale; it does nothing for null.
    /// </summary>
    private static void DrawLines(Transform origion, Vector3[] vecs, Color clr)
    {
        if (vecs == null)
        {
            return;
        }
        for (var i = 1; i < vecs.Length; i++)
        {
            var vector = origion.position + origion.rotation * vecs[i - 1];
            var vector2 = origion.position + origion.rotation * vecs[i];
            Debug.DrawLine(vector, vector2, clr);
        }
    }

    private enum ArrowType
    {
        Front,
        Middle,
        Back,
        None
    }
}
