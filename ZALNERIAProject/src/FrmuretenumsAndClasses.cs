/*
 * Enums for frame type, joint kind and frame condition; each numbers its members from 0.
 */
namespace ZALNERIA.Project
{
    public enum FrameType
    {
        H1, V1, H2, V2
    }

    public enum Joints
    {
        FILLED, NOT_FILLED, INTERLOCKING, GLUED
    }

    public enum FrameCondition
    {
        HH, CH, CC
    }
}
