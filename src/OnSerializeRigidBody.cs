/// <summary>
/// Chooses which rigidbody motion is serialized: velocity only, angular velocity only, or both.
/// </summary>
public enum OnSerializeRigidBody
{
    OnlyVelocity,
    OnlyAngularVelocity,
    All
}
