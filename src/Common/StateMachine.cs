/*
 * Holds states under string labels and runs the current one. The first added state becomes current
 * without Enter being called; ChangeState calls Exit on the old state and Enter on the new one,
 * and Update calls Execute on the current state.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Common
{
	public class StateMachine<T>
	{
		protected string currentStateLabel;
		protected StateBase<T> currentState;
		protected Dictionary<string, StateBase<T>> states = new Dictionary<string, StateBase<T>>();

		public StateMachine()
		{
			currentState = null;
		}

		/// <summary>
		/// ステートの切り替え
		/// </summary>
		/// <param name="stateLabel">ステート名</param>
		public void ChangeState(string stateLabel)
		{
			// 現在のステートが空ではない場合、次のステートに移行する前に終了する
			if (currentState != null)
			{
				currentState.Exit();
			}

			// ステートの更新
			currentStateLabel = stateLabel;
			// The Dictionary indexer throws KeyNotFoundException for a label that was never added.
			currentState = states[stateLabel];
			currentState.Enter();
		}

		/// <summary>
		/// ステートの追加
		/// </summary>
		/// <param name="label">追加したいステートのラベル</param>
		/// <param name="state">追加したいステート</param>
		public void AddState(string label, StateBase<T> state)
		{
			// Dictionary.Add throws ArgumentException when the label is already registered.
			states.Add(label, state);
			if (currentState == null)
			{
				// 開始時に使用するステートを保持する
				currentStateLabel = label;
				currentState = state;
			}
		}

		public void Update()
		{
			if (currentState != null)
			{
				currentState.Execute();
			}
		}

		public StateBase<T> CurrentState
		{
			get { return currentState; }
		}

		public string CurrentStateLabel
		{
			get { return currentStateLabel; }
		}
	}
}
