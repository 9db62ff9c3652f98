// Stand-in for the zip library namespace bundled with A* Pathfinding: src/ObjectPool.cs imports it and uses none of it.
namespace Pathfinding.Ionic.Zip
{
	public class ZipFile
	{
	}
}
