using System;
using SyviLiaMotion_Type=ZGDfiMotion.Type;


/// <summary>
/// Holds motions keyed by their ZGDfiMotion.Type.
/// </summary>
internal interface SyviLiaIMotionContainer
{
 void AddMotion(ZGDfiMotion motion);
 ZGDfiMotion GetMotion(ZGDfiMotion.Type type);
}
