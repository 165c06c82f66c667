	/*
	 * Keeps a reusable set of T instances in a linked list, each entry marked in use or free. Get
	 * hands out the first free entry, or grows the list through the create delegate when none is
	 * free. Restore frees an entry and removes it again when the list is larger than the target
	 * size. Both delegates should be set before Preload or Get, because Allocate reads the create
	 * delegate at the moment it runs.
	 */
	using System;
	using System.Collections.Generic;
	using UnityEngine;

	/// <summary>
	/// オブジェクトプールクラス.
	/// </summary>
	public class Pool <T> where T : class
	{
		public delegate T OnCreateElement( int index );
		public delegate void OnDeleteElement( T poolInstance );

		private class PoolElement
		{
			public bool isUsing;
			public T element { get; private set; }

			public PoolElement( T element )
			{
				this.element = element;
				this.isUsing = false;
			}
		}

		private LinkedList<PoolElement> poolElements;

		/// <summary>
		/// Target count, not a hard cap: Get may grow the pool past it, and Restore shrinks the
		/// pool back toward it.
		/// </summary>
		private int size;

		private OnCreateElement onCreateElement;
		private OnDeleteElement onDeleteElement;

		public Pool( int size )
		{
			this.size = size;
			this.poolElements = new LinkedList<PoolElement>();
		}

		public void SetDelegateOfCreate( OnCreateElement onCreateElement )
		{
			this.onCreateElement = onCreateElement;
		}

		public void SetDelegateOfDelete( OnDeleteElement onDeleteElement )
		{
			this.onDeleteElement = onDeleteElement;
		}

		/// <summary>
		/// Only changes the target; nothing is created or removed here. Extra elements are dropped
		/// one at a time as they are restored, and missing ones are added by Preload or Get.
		/// </summary>
		public void Resize( int size )
		{
			this.size = size;
		}

		public void Preload()
		{
			var need = this.size - this.poolElements.Count;
			if ( need > 0 )
			{
				for ( var i = 0; i < need; i++ )
				{
					Allocate();
				}
			}
		}

		public void Clear()
		{
			if ( onDeleteElement != null )
			{
				for ( var node = this.poolElements.First; node != null; node = node.Next )
				{
					onDeleteElement( node.Value.element );
				}
			}

			this.poolElements.Clear();
		}

		/// <summary>
		/// Scans from the front for the first free entry, so lookup is linear in pool length. When
		/// none is free, a new element is allocated and the pool grows past size.
		/// </summary>
		public T Get()
		{
			PoolElement poolElement;

			var node = this.poolElements.First;
			for ( ; node != null; node = node.Next )
			{
				if ( node.Value.isUsing == false )
				{
					break;
				}
			}

			if ( node != null )
			{
				poolElement = node.Value;
			}
			else
			{
				poolElement = Allocate();
			}

			poolElement.isUsing = true;

			return poolElement.element;
		}

		public void Restore( T element )
		{
			var node = this.poolElements.First;
			for ( ; node != null; node = node.Next )
			{
				if ( ReferenceEquals( node.Value.element, element ) )
				{
					break;
				}
			}

			if ( node != null )
			{
				node.Value.isUsing = false;

				// Trims only the entry just restored. For example, with size 3 and 5 elements,
				// this call removes one and leaves 4.
				if ( this.poolElements.Count > this.size )
				{
					this.poolElements.Remove( node );

					if ( onDeleteElement != null )
					{
						onDeleteElement( node.Value.element );
					}
				}
			}
		}

		private PoolElement Allocate()
		{
			PoolElement poolElement;
			if ( onCreateElement != null )
			{
				// The index passed is the list count before adding, so elements are numbered 0, 1,
				// 2 and so on in creation order.
				poolElement = new PoolElement( onCreateElement( this.poolElements.Count ) );
			}
			else
			{
				poolElement = new PoolElement( null );
			}

			this.poolElements.AddLast( poolElement );

			return poolElement;
		}
	}
