/*
 * Abstract base for a debug menu page. Subclasses must supply a name and may override the
 * priority, visibility and drawing hooks. By default the hooks do nothing and the page reports
 * itself visible.
 */
namespace Syrobex
{
    using UnityEngine;

    public abstract class DebugMenuContents 
    {
        public virtual int Priority { get; protected set; }

        public abstract string Name { get; }

        public virtual bool Visible { get { return true; } }

        public virtual void Initialize() { }
        public virtual void Select() { }

        public virtual void DrawHeader() { }

        public virtual void DrawContents(Rect area) { }
    }
}
