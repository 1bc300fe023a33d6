/// <summary>
/// How AgentLinkMover carries an agent over an off-mesh link: jump straight to the end, walk at
/// the agent's speed, a parabola, or along the animation curve.
/// </summary>
public enum OffMeshLinkMoveMethod
{
    Teleport,
    NormalSpeed,
    Parabola,
    Curve
}
