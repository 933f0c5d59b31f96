using System;
using SyviLiaMotion_Type=SyviLiaMotion.Type;


/// <summary>
/// Holds motions keyed by their SyviLiaMotion.Type.
/// </summary>
internal interface SyviLiaIMotionContainer
{
 void AddMotion(SyviLiaMotion motion);
 SyviLiaMotion GetMotion(SyviLiaMotion.Type type);
}
