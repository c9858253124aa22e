/*
 * Wraps a parameterless delegate as an action that invokes it once on its first step and then
 * reports done, so a sequence can run code between animations.
 */
using UnityEngine;
using BaseFunc;

////////////////////////////////
/// - Thự thi một phương thức
/////////////////////////////////
namespace Actions
{
    public class Function : BaseAction
    {
        private BaseFunc.FuncDelegate func;
        private bool isDone;
        public Function(BaseFunc.FuncDelegate func)
        {
            this.func = func;
        }

        public override bool IsDone()
        {
            return isDone;
        }
        public override void Step()
        {
            func.Invoke();
            isDone = true;
        }

        public override BaseAction Clone()
        {
            // The clone shares the same delegate.
            return new Function(func);
        }
    }
}
