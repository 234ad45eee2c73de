using UnityEngine;

namespace Nostalgia.Example {
  /// <summary>
  /// The player character. It walks on the Horizontal axis, jumps on Jump and falls, standing on
  /// and stopped by the solid cells of the maps (tiles with a non-trigger collider), which it finds
  /// itself through Map.FindCell.
  /// </summary>
  [AddComponentMenu("Nostalgia/Example/Player")]
  public class Player : MonoBehaviour {
    public float speed = 5f;
    public float jumpSpeed = 12f;
    public float gravity = 30f;
    public float stepInterval = 0.3f;
    public Timer timer;
    public GameObject deadParticle;
    // Inset of the corners that test the cells, so a cell only touched at an edge does not count.
    const float kSkin = 0.01f;
    Collider2D _Collider;
    Vector2 _Velocity;
    Cell _Ground;
    float _StepTime;

    void Awake() {
      _Collider = GetComponent<Collider2D>();
    }

    public void ClearGround() {
      _Ground = null;
    }

    public void Goal() {
      timer.OnGoal();
      enabled = false;
    }

    void Dead() {
      enabled = false;
      Instantiate(deadParticle, transform.position, Quaternion.identity);
    }

    static T Get<T>(Cell cell) where T : TileComponent {
      return cell != null ? cell.tile.GetComponent<T>() : null;
    }

    void Update() {
      var dt = Time.deltaTime;
      if (dt == 0f) return;
      _Velocity.x = Input.GetAxis("Horizontal") * speed;
      _Velocity.y = _Ground != null && Input.GetButtonDown("Jump") ? jumpSpeed : _Velocity.y - gravity * dt;
      var belt = Get<BeltTile>(_Ground);
      var move = (_Velocity + (belt != null ? belt.velocity : Vector2.zero)) * dt;
      var ground = Get<GroundTile>(_Ground);
      if (ground != null && ground.footStepClip != null && move.x != 0f && (_StepTime -= dt) <= 0f) {
        _StepTime = stepInterval;
        AudioUtility.PlayClipAtPoint(ground.footStepClip, transform.position, 0.1f);
      }
      var wall = move.x != 0f ? Move(new Vector2(move.x, 0f)) : null;
      var hit = Move(new Vector2(0f, move.y));
      if (Get<TrapTile>(wall) != null || Get<TrapTile>(hit) != null) {
        Dead();
        return;
      }
      // Faster than one frame of gravity: the player was falling, not standing.
      var landed = _Velocity.y < -gravity * dt;
      _Ground = move.y < 0f ? hit : null;
      if (hit == null) return;
      _Velocity.y = 0f;
      var breakable = Get<BreakableTile>(hit);
      if (_Ground == null && breakable != null) {
        foreach (var spawnObject in breakable.spawnObjects) {
          Instantiate(spawnObject, hit.map.MapPointToWorldPoint(hit.position) + new Vector3(0.5f, 0.5f), Quaternion.identity);
        }
        hit.map.RemoveTile(hit, false);
      }
      ground = Get<GroundTile>(_Ground);
      if (landed && ground != null && ground.spawnObject != null) {
        Instantiate(ground.spawnObject, transform.position, Quaternion.identity);
      }
    }

    /// <summary>
    /// Moves along one axis up to the first solid cell that a leading corner enters, and returns
    /// that cell. A through floor (listed by ThroughFloorCellManager) stops only a fall that starts
    /// on or above it.
    /// </summary>
    Cell Move(Vector2 delta) {
      Vector2 min = _Collider.bounds.min, max = _Collider.bounds.max;
      var horizontal = delta.x != 0f;
      for (int i = 0; i < 2; i++) {
        var p = (delta.x > 0f || delta.y > 0f ? max : min) + delta;
        if (horizontal) p.y = i == 0 ? min.y + kSkin : max.y - kSkin;
        else p.x = i == 0 ? min.x + kSkin : max.x - kSkin;
        var found = Map.FindCell(p);
        if (found == null || found.cell.tile.tileCollider == null || found.cell.tile.tileCollider.isTrigger) continue;
        Vector2 cellMin = found.map.MapPointToWorldPoint(found.cell.position);
        if (IsThroughFloor(found.cell) && (horizontal || delta.y > 0f || min.y < cellMin.y + 1f - kSkin)) continue;
        if (horizontal) delta.x = delta.x > 0f ? cellMin.x - max.x : cellMin.x + 1f - min.x;
        else delta.y = delta.y > 0f ? cellMin.y - max.y : cellMin.y + 1f - min.y;
        transform.position += (Vector3)delta;
        return found.cell;
      }
      transform.position += (Vector3)delta;
      return null;
    }

    static bool IsThroughFloor(Cell cell) {
      for (int i = 0; i < ThroughFloorCellManager.managerCount; i++) {
        var manager = ThroughFloorCellManager.GetManager(i);
        for (int j = 0; manager != null && j < manager.cellCount; j++) {
          if (manager.GetCell(j) == cell) return true;
        }
      }
      return false;
    }
  }
}
