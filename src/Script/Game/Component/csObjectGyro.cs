/*
 * Tilts this object from the device gyroscope. Each frame the attitude quaternion's components are
 * scaled and clamped to the maximum rotation for each axis. They are then applied as a local Euler
 * rotation, relative to the first reading taken after start or after ResetOffset.
 */
using UnityEngine;

public class csObjectGyro : MonoBehaviour {
	[SerializeField] private float _amount = 1f;
	
	[SerializeField] private float _maxRotationX = 2f;
	[SerializeField] private float _maxRotationY = 5f;
	[SerializeField] private float _maxRotationZ = 1f;

	[SerializeField] private Vector3 _gyroPos;
	
	private bool _isInitOffset = false;
	private Vector3 _offsetGyro;
	
	void Start()
	{
		Input.gyro.enabled = true;
	}
	
	// Update is called once per frame
	void Update()
	{
		Quaternion q = Input.gyro.attitude;

		if (csOrientChekcer.IsPortrait) {
			_gyroPos.x = q.x * _amount * _maxRotationX;
			_gyroPos.y = q.y * _amount * _maxRotationY;
			_gyroPos.z = q.z * _amount * _maxRotationZ;
		} else {
			// In landscape, the quaternion's x and y components feed the opposite rotation axes.
			_gyroPos.x = q.y * _amount * _maxRotationX;
			_gyroPos.y = q.x * _amount * _maxRotationY;
			_gyroPos.z = q.z * _amount * _maxRotationZ;
		}
		
		if (_maxRotationX < _gyroPos.x) { _gyroPos.x = _maxRotationX; }
		if (_gyroPos.x < -_maxRotationX) { _gyroPos.x = -_maxRotationX; }
		if (_maxRotationY < _gyroPos.y) { _gyroPos.y = _maxRotationY; }
		if (_gyroPos.y < -_maxRotationY) { _gyroPos.y = -_maxRotationY; }
		if (_maxRotationZ < _gyroPos.z) { _gyroPos.z = _maxRotationZ; }
		if (_gyroPos.z < -_maxRotationZ) { _gyroPos.z = -_maxRotationZ; }
		
		// The first frame after start or ResetOffset captures the current clamped tilt as the zero
		// point. The object therefore has no rotation on that frame, and later motion is measured
		// from it.
		if (!_isInitOffset) {
			_offsetGyro.x = _gyroPos.x;
			_offsetGyro.y = _gyroPos.y;
			_offsetGyro.z = _gyroPos.z;
			_isInitOffset = true;
		}
		
		gameObject.transform.localRotation = Quaternion.Euler(_gyroPos.x - _offsetGyro.x, _gyroPos.y - _offsetGyro.y, 0f);
	}
	
	public void ResetOffset(){
		_isInitOffset = false;
	}
}
