/*
 * A plain mutable mission record whose private fields are exposed one to one through get and set
 * properties with no checks. It carries progress as currentValue against targetValuer, flags for
 * completion, reward receipt and use, and growth steps plus starting values that DataManager uses
 * to raise and later restore the target and reward.
 */
using UnityEngine;

public class EMission
{
	private string _name;
	private string _sign;
	private string _description;
	/// <summary>
	/// currentValue and targetValuer are floats, while targetValuerStart and rewardStart are ints,
	/// so DataManager.reset always restores a whole-number target.
	/// </summary>
	private float _currentValue;
	private float _targetValuer;
	private int _reward;
	private bool _loop;
	private bool _accomplished;    //kiểm tra hoàn thành chưa
	private bool _received;        // là kiểm tra xem đã lay phần thương chưa
	private bool _use;     //kiem tra mission có sử dụng hay ko
	/// <summary>
	/// Stored data of its own, separate from the mission's position in any list.
	/// </summary>
	private int _index;
	private float _targetValuerAdd;
	private int _rewardAdd;
	private float _targetMax;
	private int _targetValuerStart;
	private int _rewardStart;

	public string name {
		get {
			return _name;
		}
		set {
			_name = value;
		}
	}

	public string sign {
		get {
			return _sign;
		}
		set {
			_sign = value;
		}
	}

	public string description {
		get {
			return _description;
		}
		set {
			_description = value;
		}
	}

	public float currentValue {
		get {
			return _currentValue;
		}
		set {
			_currentValue = value;
		}
	}

	public float targetValuer {
		get {
			return _targetValuer;
		}
		set {
			_targetValuer = value;
		}
	}

	public int reward {
		get {
			return _reward;
		}
		set {
			_reward = value;
		}
	}

	public bool loop {
		get {
			return _loop;
		}
		set {
			_loop = value;
		}
	}

	public bool accomplished {
		get {
			return _accomplished;
		}
		set {
			_accomplished = value;
		}
	}

	public bool received {
		get {
			return _received;
		}
		set {
			_received = value;
		}
	}

	public int index {
		get {
			return _index;
		}
		set {
			_index = value;
		}
	}

	public float targetValuerAdd {
		get {
			return _targetValuerAdd;
		}
		set {
			_targetValuerAdd = value;
		}
	}

	public int rewardAdd {
		get {
			return _rewardAdd;
		}
		set {
			_rewardAdd = value;
		}
	}

	public float targetMax {
		get {
			return _targetMax;
		}
		set {
			_targetMax = value;
		}
	}

	public int targetValuerStart {
		get {
			return _targetValuerStart;
		}
		set {
			_targetValuerStart = value;
		}
	}

	public int rewardStart {
		get {
			return _rewardStart;
		}
		set {
			_rewardStart = value;
		}
	}

	public bool use {
		get {
			return _use;
		}
		set {
			_use = value;
		}
	}

}
