// Stand-in for the tween library's namespace, which MultiMissionManager imports and does not use.
namespace DG.Tweening { }
