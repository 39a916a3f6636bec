// Stand-in for namespaces the scripts only name in using lines: DG.Tweening, DG.Tweening.Core (DOTween), GREE.Ex
namespace DG.Tweening.Core
{
	internal class Placeholder
	{
	}
}

namespace GREE.Ex
{
	internal class Placeholder
	{
	}
}
