/*
 * Base for states run by StateMachine<T>; subclasses override the three empty hooks and can reach
 * the owner and the machine.
 */
using UnityEngine;

namespace Common
{
	/// <summary>
	/// どのような型にも対応できるようジェネリックタイプ使用
	/// </summary>
	public class StateBase<T>
	{
		//呼び出し側
		protected T owner;
		//実行ステート
		protected StateMachine<T> stateMachne;

		public StateBase(T owner, StateMachine<T> stateMachne)
		{
			this.owner = owner;
			this.stateMachne = stateMachne;
		}

		public virtual void Enter() { }
		public virtual void Execute() { }
		public virtual void Exit() { }
	}
}
