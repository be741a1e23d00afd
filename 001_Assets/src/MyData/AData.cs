/*
 * Base types for rows read from SQLite. Callers invoke SetData with a query, and it forwards to
 * the overridable OnSetData hook, where each subclass copies its columns. The single, double and
 * triple key variants only add per-key type getters, which return null unless a subclass overrides
 * them.
 */
using System;

namespace MyData
{
    public abstract class AData
    {
        protected AData ()
        {
        }

        public void SetData (SQLiteQuery _query)
        {
            this.OnSetData (_query);
        }

        /// <summary>
        /// Empty by default, so SetData on a subclass that does not override this leaves every
        /// value unchanged.
        /// </summary>
        protected virtual void OnSetData (SQLiteQuery _query)
        {
        }
    }

    public abstract class ASingleKeyData : AData
    {
        protected ASingleKeyData ()
        {
        }

        public virtual Type GetKey1Type ()
        {
            return null;
        }
    }

    public abstract class ADoubleKeyData : AData
    {
        protected ADoubleKeyData ()
        {
        }

        public virtual Type GetKey1Type ()
        {
            return null;
        }

        public virtual Type GetKey2Type ()
        {
            return null;
        }
    }

    public abstract class ATripleKeyData : AData
    {
        protected ATripleKeyData ()
        {
        }

        public virtual Type GetKey1Type ()
        {
            return null;
        }

        public virtual Type GetKey2Type ()
        {
            return null;
        }

        public virtual Type GetKey3Type ()
        {
            return null;
        }
    }
}
