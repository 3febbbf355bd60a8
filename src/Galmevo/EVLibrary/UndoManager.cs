// Undo and redo of project changes, in named transactions.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace Galmevo.EVLibrary
{
	/// <summary>
	/// Finished transactions are kept oldest first in _Undo, and undone ones in _Redo. Each Mark
	/// call must come before the change it records, because it snapshots the present state. Undo
	/// and Redo both run Apply, which reverses a transaction and returns the transaction that
	/// reverses it back.
	/// </summary>
	public class UndoManager
	{
		private enum StepKind
		{
			Add,
			Delete,
			Edit,
			Data,
		}

		private class Step
		{
			public StepKind Kind;
			public BaseEntity Entity;
			public XElement State;
			public ILayer Layer;
			public Func<XElement> Save;
			public Action<XElement> Restore;
		}

		private class Transaction
		{
			public string Description;
			public readonly List<Step> Steps = new List<Step>();
		}

		private const int MAX_UNDO = 100;

		private readonly IEntityOwner _Owner;
		private readonly LinkedList<Transaction> _Undo = new LinkedList<Transaction>();
		private readonly Stack<Transaction> _Redo = new Stack<Transaction>();
		private Transaction _Current;
		/// <summary>
		/// Counts nested BeginTransaction calls. Only the outermost begin opens _Current, and only
		/// the matching commit closes it.
		/// </summary>
		private int _Depth;

		public UndoManager(IEntityOwner owner) => _Owner = owner;

		public event EventHandler Changed;

		public string Last => _Undo.Count == 0 ? "" : _Undo.Last.Value.Description;

		public void BeginTransaction(string description)
		{
			if (_Depth++ == 0)
			{
				_Current = new Transaction { Description = description ?? "" };
			}
		}

		public void CommitTransaction()
		{
			if (_Depth == 0)
				return;
			if (--_Depth == 0)
			{
				Transaction t = _Current;
				_Current = null;
				// An empty transaction is dropped, so a begin and commit around no change leaves
				// both undo and redo as they were.
				if (t.Steps.Count > 0)
					Push(t);
			}
		}

		public void AbortTransaction()
		{
			if (_Depth == 0)
				return;
			// An abort at any depth ends all nested transactions and undoes the steps recorded so
			// far. The reversing transaction is thrown away, so nothing goes to redo.
			_Depth = 0;
			Transaction t = _Current;
			_Current = null;
			Apply(t);
			OnChanged();
		}

		public void MarkForAddUndo(BaseEntity entity)
		{
			Record(new Step { Kind = StepKind.Add, Entity = entity, Layer = entity.Layer });
		}

		public void MarkForDeleteUndo(BaseEntity entity)
		{
			Record(new Step { Kind = StepKind.Delete, Entity = entity, Layer = entity.Layer });
		}

		public void MarkForEditUndo(BaseEntity entity)
		{
			// Only an entity's first snapshot in a transaction is kept, so undo returns it to its
			// state before the transaction, however many edits followed.
			if (_Current != null && _Current.Steps.Any(s => s.Entity == entity && s.Kind == StepKind.Edit))
				return;
			Record(new Step { Kind = StepKind.Edit, Entity = entity, State = entity.ToXml(), Layer = entity.Layer });
		}

		// Marks data that is no entity (a project's headers and settings) for undo: save gives its state, restore puts one back.
		public void MarkForDataUndo(Func<XElement> save, Action<XElement> restore)
		{
			// The duplicate test compares restore delegates, which are equal when they name the
			// same method on the same target.
			if (_Current != null && _Current.Steps.Any(s => s.Kind == StepKind.Data && s.Restore == restore))
				return;
			Record(new Step { Kind = StepKind.Data, State = save(), Save = save, Restore = restore });
		}

		/// <summary>
		/// Both are false while a transaction is open, so a half-recorded change is never undone or
		/// redone.
		/// </summary>
		public bool CanUndo() => _Undo.Count > 0 && _Current == null;

		public bool CanRedo() => _Redo.Count > 0 && _Current == null;

		public string NextUndoDescription() => _Undo.Count == 0 ? "" : _Undo.Last.Value.Description;

		public string NextRedoDescription() => _Redo.Count == 0 ? "" : _Redo.Peek().Description;

		/// <summary>
		/// Descriptions are returned newest first.
		/// </summary>
		public IEnumerable<string> Last20UndoDescriptions() => _Undo.Reverse().Take(20).Select(t => t.Description).ToList();

		public void Undo()
		{
			if (!CanUndo())
				return;
			Transaction t = _Undo.Last.Value;
			_Undo.RemoveLast();
			_Redo.Push(Apply(t));
			OnChanged();
		}

		public void Redo()
		{
			if (!CanRedo())
				return;
			Transaction t = _Redo.Pop();
			_Undo.AddLast(Apply(t));
			OnChanged();
		}

		public void Clear()
		{
			_Undo.Clear();
			_Redo.Clear();
			_Current = null;
			_Depth = 0;
			OnChanged();
		}

		private void Record(Step step)
		{
			if (_Current != null)
			{
				_Current.Steps.Add(step);
				return;
			}
			// Outside a transaction, each step becomes its own transaction, described by its kind,
			// such as "Edit".
			var t = new Transaction { Description = step.Kind.ToString() };
			t.Steps.Add(step);
			Push(t);
		}

		private void Push(Transaction t)
		{
			_Undo.AddLast(t);
			// Only MAX_UNDO transactions are kept, so pushing the 101st drops the oldest. Any new
			// change also empties redo.
			while (_Undo.Count > MAX_UNDO)
				_Undo.RemoveFirst();
			_Redo.Clear();
			OnChanged();
		}

		private Transaction Apply(Transaction t)
		{
			var inverse = new Transaction { Description = t.Description };
			// Steps are reversed last first, and the inverse receives them in that order, so
			// applying the inverse runs them in the original order. For example, [Add A, Edit B]
			// first restores B, then removes A, giving [Edit B, Delete A]. Redo then re-adds A and
			// re-applies B's edit.
			for (int i = t.Steps.Count - 1; i >= 0; i--)
			{
				Step s = t.Steps[i];
				switch (s.Kind)
				{
					case StepKind.Add:
						_Owner.RemoveEntity(s.Entity);
						inverse.Steps.Add(new Step { Kind = StepKind.Delete, Entity = s.Entity, Layer = s.Entity.Layer });
						break;
					case StepKind.Delete:
						s.Entity.Layer = s.Layer;
						_Owner.AddEntity(s.Entity);
						inverse.Steps.Add(new Step { Kind = StepKind.Add, Entity = s.Entity, Layer = s.Layer });
						break;
					case StepKind.Edit:
						// The present state is saved before the old one is read back, so the
						// inverse step can redo this edit.
						var now = new Step { Kind = StepKind.Edit, Entity = s.Entity, State = s.Entity.ToXml(), Layer = s.Entity.Layer };
						s.Entity.ReadXml(s.State);
						// If the entity's layer differs from the layer stored with the step, the
						// entity is moved between the two layers' entity lists and its Layer is
						// set to match.
						if (s.Entity.Layer != s.Layer)
						{
							s.Entity.Layer?.Entities.Remove(s.Entity);
							s.Entity.Layer = s.Layer;
							if (s.Layer != null && !s.Layer.Entities.Contains(s.Entity))
								s.Layer.Entities.Add(s.Entity);
						}
						s.Entity.InvalidateDisplay();
						inverse.Steps.Add(now);
						break;
					case StepKind.Data:
						// The present data is saved before the restore, for the same reason as
						// with an edit.
						inverse.Steps.Add(new Step { Kind = StepKind.Data, State = s.Save(), Save = s.Save, Restore = s.Restore });
						s.Restore(s.State);
						break;
				}
			}
			return inverse;
		}

		private void OnChanged() => Changed?.Invoke(this, EventArgs.Empty);
	}
}
