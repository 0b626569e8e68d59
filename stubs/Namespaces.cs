// Stand-ins for libraries the project only names in using lines (DOTween, Odin Inspector).
namespace DG.Tweening
{
}

namespace Sirenix.OdinInspector
{
}
