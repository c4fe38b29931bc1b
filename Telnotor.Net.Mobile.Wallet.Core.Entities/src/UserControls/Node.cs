/*
 * Builds a tree node from a flat node and its children. It moves the "Name" property out of the
 * property list into Name, and it turns empty lists into null.
 */
using System.Collections.Generic;
using System.Linq;

namespace Telnotor.Net.Mobile.Wallet.Core.Entities.UserControls
{
	public class Node
	{
		public Node()
		{
		}
		
		public Node(Node data, List<Node> childs)
		{
			// data.Properties, each property's Name, and childs must all be non-null, or these
			// lookups throw. With duplicate "Name" entries, the first one supplies Name and is the
			// only one removed.
			var isNameIncludedInNode = data.Properties.Where(p => p.Name.Equals("Name")).Any();

			Name = isNameIncludedInNode ? data.Properties.Where(p => p.Name.Equals("Name")).FirstOrDefault().Value : null;
			Parent = data.Parent;
			Grandpa = data.Grandpa;
			Control = data.Control;
			// The list is shared with data, not copied, so the removal below also changes
			// data.Properties.
			Properties = data.Properties;
			ChildNodes = childs;
			// HasChildren is set before ChildNodes can become null, so it still reports whether
			// the input had children.
			HasChildren = ChildNodes.Any();

			if (isNameIncludedInNode)
				Properties.Remove(Properties.Where(prop => prop.Name.Equals("Name")).FirstOrDefault());

			// For example, [Name=Home, Color=X] leaves [Color=X], while [Name=Home] alone leaves
			// Properties null.
			if (!Properties.Any())
				Properties = null;

			if (!ChildNodes.Any())
				ChildNodes = null;
		}

		private string _name;
		public string Name
		{
			get { return _name; }
			set { _name = value; }
		}
		public int Parent { get; set; }
		public int Grandpa { get; set; }
		public int Control { get; set; }
		public bool HasChildren { get; set; }
		public IList<Node> ChildNodes { get; set; }
		public List<PropertyControl> Properties { get; set; }
	}
}
