// Stand-in for VoxelBusters.NativePlugins.User (Native Plugins game services): a player with an identifier and a display name.
namespace VoxelBusters.NativePlugins
{
	public class User
	{
		public virtual string Identifier { get; protected set; }
		public virtual string Name { get; protected set; }

		internal User(string identifier, string name)
		{
			Identifier = identifier;
			Name = name;
		}
	}
}
