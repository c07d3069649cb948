/*
 * Wraps a native 3D DWF navigation tree node. Its Children property returns a new collection
 * object on every read, and that collection holds only a reference to its node.
 */
using Autodesk.AutoCAD.Runtime;
using System;

namespace Autodesk.AutoCAD.Publishing
{
	public sealed class Dwf3dNavigationTreeNodeCollection
	{
		/// <summary>
		/// Keeping the node here keeps its wrapper reachable for as long as the collection lives.
		/// </summary>
		private Dwf3dNavigationTreeNode m_node;

		internal Dwf3dNavigationTreeNodeCollection(Dwf3dNavigationTreeNode node)
		{
			this.m_node = node;
		}
	}

	[Wrapper("Ac3dDwfNavTreeNode")]
	public sealed class Dwf3dNavigationTreeNode : RXObject
	{
		internal unsafe Ac3dDwfNavTreeNode* GetImpObj()
		{
			IntPtr intPtr = base.UnmanagedObject;
			Ac3dDwfNavTreeNode* result = (Ac3dDwfNavTreeNode*)(void*)intPtr;
			GC.KeepAlive(this);
			return result;
		}

		internal Dwf3dNavigationTreeNode(IntPtr unmanagedPointer, bool autoDelete) : base(unmanagedPointer, autoDelete)
		{
		}

		public Dwf3dNavigationTreeNodeCollection Children => new Dwf3dNavigationTreeNodeCollection(this);
	}
}
