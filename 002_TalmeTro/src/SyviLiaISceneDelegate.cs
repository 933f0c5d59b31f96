/*
 * Declares a scene request hook that may return a job and sets isHandled to say whether it took
 * the request.
 */
using JalriNor;


internal interface SyviLiaISceneDelegate
{
 ZIJob TryHandleRequestScene(
  ZGDfiMenuScreenType canvasType, ref bool isHandled);
}
