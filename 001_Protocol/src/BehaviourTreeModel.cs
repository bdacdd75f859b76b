/*
 * Holds a behaviour tree's type and graph state plus three signals: stop the tree, cancel auto
 * processing and force auto attack to restart. Type and state are stored once but exposed through
 * two explicit interfaces. They are writable only through IBehaviourTreeModelSetter and readable
 * through IBehaviourTreeModel.
 */
using System;
using UniRx;
using UnityEngine;
using Protocol;
using Network;
using Table;
using TreeSharp;
using Random = System.Random;

public class BehaviourTreeModel : IBehaviourTreeModelSetter, IDisposable, IBehaviourTreeModel
{
	#region bass
	private BehaviourTreeType _behaviourTreeType{get; set;}
	private GraphState _state{get; set;}
	
	private readonly ReactiveCommand _whenStopBehaviourTree = new ReactiveCommand();
	private readonly ReactiveCommand _whenCancelAutoProcess = new ReactiveCommand();
	private readonly ReactiveCommand _whenForceReStartAutoAttack = new ReactiveCommand();

	#region constructor
	public BehaviourTreeModel()
	{

	}

	#endregion

	BehaviourTreeType IBehaviourTreeModel.BehaviourTreeType => _behaviourTreeType;

	GraphState IBehaviourTreeModel.State => _state;

	public void StopBehaviourTree()
	{
		// ReactiveCommand does not buffer, so a signal executed before anything subscribes to the
		// matching When property is lost.
		_whenStopBehaviourTree.Execute();
	}

	public void CancelAutoProcess()
	{
		_whenCancelAutoProcess.Execute();
	}

	public void ForceReStartAutoAttack()
	{
		_whenForceReStartAutoAttack.Execute();
	}

	BehaviourTreeType IBehaviourTreeModelSetter.BehaviourTreeType
	{
		get { return _behaviourTreeType; }
		set { _behaviourTreeType = value; }
	}

	GraphState IBehaviourTreeModelSetter.State
	{
		get { return _state; }
		set { _state = value; }
	}

	#endregion
	public IObservable<Unit> WhenStopBehaviourTree => _whenStopBehaviourTree.AsObservable();
	public IObservable<Unit> WhenCancelAutoProcess => _whenCancelAutoProcess.AsObservable();
	public IObservable<Unit> WhenForceReStartAutoAttack => _whenForceReStartAutoAttack.AsObservable();
	public void Dispose()
	{
	}
}
