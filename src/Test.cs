/*
 * Holds inspector test data and two helper groups. One group is a button that rebuilds Curve from
 * two parallel number tables. The other is a projectile pair: Projectile solves the launch angle
 * and flight time needed to reach a target point, and ProjectileCurve gives the position on that
 * arc at any time. Both projectile methods take gravity from Physics.gravity.y as a positive
 * magnitude, so passing Projectile's angle and time into ProjectileCurve should land on the
 * target.
 */
using System.Collections.Generic;
using UnityEngine;

public class Test : MonoBehaviour
{
    public string[] strs;
    public int[] ints;
    public GameObject[] gos;

    public List<object> list = new List<object>()
    {
        11,
        "111",
        0.989
    };

    public AnimationCurve Curve;

    [InspectorButton]
    void CreateCurve()
    {
        double[] revSinCA = new double[] {
            0.001349898032,	0.0018658133,	0.00255513033,	0.003466973803,	0.004661188024,	0.006209665326,	0.008197535925,	0.01072411002,	0.01390344751,	0.01786442056,	0.02275013195,	0.02871655982,	0.03593031911,	0.04456546276,
            0.0547992917,	0.06680720127,	0.08075665923,	0.09680048459,	0.1150696702,	0.1356660609,	0.1586552539,	0.1840601253,	0.2118553986,	0.2419636522,	0.2742531178,	0.3085375387,	0.3445782584,	0.3820885778,	0.4207402906,	0.4601721627,	0.5,
            0.5398278373,	0.5792597094,	0.6179114222,	0.6554217416,	0.6914624613,	0.7257468822,	0.7580363478,	0.7881446014,	0.8159398747,	0.8413447461,	0.8643339391,	0.8849303298,	0.9031995154,	0.9192433408,	0.9331927987,	0.9452007083,	0.9554345372,	0.9640696809,	0.9712834402,	0.9772498681,	0.9821355794,	0.9860965525,	0.98927589,	0.9918024641,	0.9937903347,	0.995338812,	0.9965330262,	0.9974448697,	0.9981341867,	0.998650102
        }; 
        double[] revSinVL = new double[]
        {
            3,2.900000001,2.800000002,2.700000003,2.600000003,2.500000003,2.400000002,2.3,2.199999998,2.099999998,2,1.899999998,1.800000002,1.7,1.599999999,1.500000001,1.400000001,1.299999999,1.199999999,1.100000001,1.000000001,0.8999999997,0.7999999991,0.6999999998,0.6000000005,0.5000000005,0.3999999999,0.2999999997,0.1999999999,0.1,0,0.1,0.1999999999,0.2999999997,0.3999999999,0.5000000005,0.6000000005,0.6999999998,0.7999999991,0.8999999997,1.000000001,1.100000001,1.199999999,1.299999999,1.400000001,1.500000001,1.599999999,1.7,1.800000002,1.899999998,2,2.099999998,2.199999998,2.3,2.400000002,2.500000003,2.600000003,2.700000003,2.800000002,2.900000001,3
        };
        Curve = new AnimationCurve();
        // Each index i becomes one key at time revSinCA[i] with value revSinVL[i]. The loop is
        // bounded by the first table only, so the second table must be at least as long.
        for (int i = 0; i < revSinCA.Length; i++)
        {
            Curve.AddKey((float)revSinCA[i], (float)revSinVL[i]);
        }
    }

	float Projectile(float v, Vector2 p2, out float T)
	{
	    float x = p2.x;
		float y = p2.y;
		
		// 处理下重力
		float g = Mathf.Abs(Physics.gravity.y);
		float temp = g * y;
		
		float x2 = x * x;
		float y2 = y * y;

		float g2 = g * g;
		
		float v2 = v * v;
		float v4 = v2 * v2;
		
		float gx = g * x;
		
		// Worked example with v = 10, g = 9.81 and target (5, 0): the root is sqrt(10000 − 2405.9)
		// ≈ 87.14, so u = atan((100 − 87.14) / 49.05) ≈ 0.256 rad. If the target is out of reach,
		// the radicand is negative and both u and T become NaN.
		float u = Mathf.Atan((v2 - Mathf.Sqrt(v4 - g2 * x2 - 2 * temp * v2)) / gx); // 注意这里要取小的
		
		// Flight time is the horizontal distance over the horizontal speed; continuing the
		// example, T = 5 / (10 · cos 0.256) ≈ 0.517 s.
		T = x / (v * Mathf.Cos(u));

		return u;
	}

	Vector2 ProjectileCurve(float v, float alpha, float t)
	{
		// 4. 求在任意时间的位置
		// 处理下重力
		float g = Mathf.Abs(Physics.gravity.y);

		float x1 = v * Mathf.Cos(alpha) * t;
		// The upward term v·sin(alpha)·t is reduced by the gravity drop g·t²/2, so y goes negative
		// once the body falls below its start height.
		float y1 = v * Mathf.Sin(alpha) * t - g / 2 * t * t;

		return new Vector2(x1, y1);
	}

    [InspectorButton]
    void ProjectileTest()
    {
    }
}
