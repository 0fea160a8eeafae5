using DG.Tweening;
using UnityEngine;

namespace TorvoNo.DoTween
{
    // A single brick of a wall that can be crashed with DOTween.
    public class CrashWallBrick
    {
        private float _duration = 0.8f;
        private float _strength = 1f;

        public Vector3 InitLocalPosition { get; set; } // Origin position of target object.
        public Quaternion InitRotation { get; set; } // Origin rotation of target object.
        public Color InitColor { get; set; } // Origin color of target object.
        public GameObject BrickGO { get; set; } // Target object or game object.
        public Vector3 CenterPoint { get; set; } // Center point of the wall.
        public Vector3 Direction { get; set; } // Direction of crash the wall.

        public float Duration { get => _duration; set => _duration = value; }
        public float Strength { get => _strength; set => _strength = value; }

        // The function that moving the brick.
        void Move()
        {
            if (null == BrickGO) return;

            float x = BrickGO.transform.position.x;
            float y = BrickGO.transform.position.y;
            float z = BrickGO.transform.position.z;

            // Moving the brick to some position with DOMove.
            if ((BrickGO.transform.position - CenterPoint).x < 0)
            {
                // Offset depends on which side of the centre the brick sits: left of centre it
                // lands up to Strength further left, right of centre up to Strength further right,
                // so bricks spread away from the centre on this axis.
                x = Random.Range(BrickGO.transform.position.x - _strength,
                    BrickGO.transform.position.x);
            }
            else if ((BrickGO.transform.position - CenterPoint).x > 0)
            {
                x = Random.Range(BrickGO.transform.position.x,
                    BrickGO.transform.position.x + _strength);
            }
            else
            {
                // A brick exactly on the centre on this axis gets no Strength spread; it moves
                // only within twice Direction.x.
                x = Random.Range(BrickGO.transform.position.x,
                    Direction.x * 2 + BrickGO.transform.position.x);
            }

            // Added after the spread, so the hit direction pushes every brick by Direction times
            // Duration; with Direction.x = 2 and Duration 0.8 that is 1.6 units.
            x += Direction.x * _duration;

            if ((BrickGO.transform.position - CenterPoint).y < 0)
            {
                y = Random.Range(BrickGO.transform.position.y - _strength,
                    BrickGO.transform.position.y);
            }
            else if ((BrickGO.transform.position - CenterPoint).y > 0)
            {
                y = Random.Range(BrickGO.transform.position.y,
                    BrickGO.transform.position.y + _strength);
            }
            else
            {
                y = Random.Range(BrickGO.transform.position.y,
                    Direction.y * 2 + BrickGO.transform.position.y);
            }

            y += Direction.y * _duration;

            if ((BrickGO.transform.position - CenterPoint).z < 0)
            {
                z = Random.Range(BrickGO.transform.position.z - _strength,
                    BrickGO.transform.position.z);
            }
            else if ((BrickGO.transform.position - CenterPoint).z > 0)
            {
                z = Random.Range(BrickGO.transform.position.z,
                    BrickGO.transform.position.z + _strength);
            }
            else
            {
                z = Random.Range(BrickGO.transform.position.z,
                    Direction.z * 2 + BrickGO.transform.position.z);
            }

            z += Direction.z * _duration;

            // The target is in world space while Refresh restores localPosition, so a parented
            // wall must have InitLocalPosition taken in local space.
            BrickGO.transform.DOMove(new Vector3(x, y, z), _duration);
        }

        // The function that fading the brick.
        void Fade()
        {
            if (null == BrickGO) { return; }

            var renderer = BrickGO.GetComponent<MeshRenderer>();

            if (null == renderer) return;

            // DOFade needs a material whose shader uses alpha, otherwise the brick never fades
            // visibly.
            renderer.material.DOFade(0, _duration);
        }

        // The function that rotating the brick.
        void Rotate()
        {
            if (null == BrickGO) return;

            // Each angle is in degrees, drawn from -Strength*Duration*40 to
            // (Strength+1)*Duration*40; with defaults 1 and 0.8 that is -32 to 64, leaning to
            // positive turns.
            Vector3 v = new Vector3(
                Random.Range(-_strength * _duration, (_strength + 1) * _duration) * 40,
                Random.Range(-_strength * _duration, (_strength + 1) * _duration) * 40,
                Random.Range(-_strength * _duration, (_strength + 1) * _duration) * 40);

            BrickGO.transform.DORotate(v, _duration);
        }

        // The function that crushing the wall brick.
        public void Crash()
        {
            Move();
            Rotate();
            Fade();
        }

        // The function that reseting the wall brick.
        // - Set the local position of target object to InitLocalPosition.
        // - Set the rotation of target object to InitRotation.
        // - Set the color of target object to InitColor.
        public void Refresh()
        {
            if (null == BrickGO) return;

            // Running tweens are not killed here, so a Refresh during a Crash is overwritten by
            // the tweens until they finish.
            BrickGO.transform.localPosition = InitLocalPosition;
            BrickGO.transform.rotation = InitRotation;

            var renderer = BrickGO.GetComponent<MeshRenderer>();

            if (null == renderer) return;

            // Restoring the full colour also restores the alpha that Fade brought to zero.
            renderer.material.color = InitColor;
        }
    }

}
