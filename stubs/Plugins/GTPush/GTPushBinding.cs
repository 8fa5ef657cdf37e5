// Stand-in for the GeTui push SDK's GTPush.GTPushBinding: only its Lua registration names it; the device service is absent.
namespace GTPush
{
	public class GTPushBinding
	{
	}
}
