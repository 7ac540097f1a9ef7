using System.Collections.Generic;
using Newtonsoft.Json;
using SQLite;

namespace ToolManagement.Models
{
	public class Category : BaseDatabaseModel
	{
		public int CategoryID { get; set; }
		public string Name { get; set; }

		public int ParentID { get; set; }

		[JsonIgnore, Ignore]
		public List<Category> Children { get; set; }

		[JsonIgnore, Ignore]
		public Category Parent { get; set; }

		public string User { get; set; }

		/* This is specific to how we build this thing out, and does not need to be transmitted back to the server */
		[JsonIgnore, Ignore]
		public bool CanDelete
		{
			get
			{
				// A category with any usage cannot be deleted, whatever its children say.
				if (UsageCount > 0)
					return false;

				// Children is not stored or sent, so it stays null until filled in memory; null
				// counts as having no children.
				if (Children != null)
				{
					foreach (var child in Children)
					{
						// Recursion means one used descendant at any depth blocks deleting the
						// whole branch.
						if (!child.CanDelete)
							return false;
					}
				}

				return true;
			}
		}

		public int UsageCount { get; set; }

		/// <summary>
		/// The names from the top category down, as pickers show it.
		/// </summary>
		[JsonIgnore, Ignore]
		public string Path => this.GetPath();

		public override string ToString()
		{
			return Name;
		}
	}
}
