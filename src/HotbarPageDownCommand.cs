public class HotbarPageDownCommand : ToggleAction {
    public override bool IsEnabled {
        get {
            return true;
        }
    }

    public override string Label {
        get {
            return "Go to previous hotbar page.";
        }
    }

    public override bool IsHoldable {
        get {
            return true;
        }
    }

    /// <summary>
    /// Equality depends only on the type of other, so any HotbarPageDownCommand instance compares equal.
    /// </summary>
    public override bool Equals (object other) {
        return other is HotbarPageDownCommand;
    }

    public override string Caption {
        get {
            return "Hotbar Page Down";
        }
        // Assignments are discarded, so the getter always returns the fixed caption.
        set {
        }
    }

    public override string Category {
        get {
            return "";
        }
        // Assignments are discarded here too, so Category stays an empty string.
        set {
        }
    }

    public HotbarPageDownCommand () {
    }

    public override void Execute () {
        // Steps back one page and wraps around. Adding PageSize - 1 before the modulo keeps the
        // value non-negative: with PageSize 4, page 0 becomes (0+3)%4 = 3, and page 2 becomes 5%4
        // = 1.
        HotbarSlot.CurrentPage = (HotbarSlot.CurrentPage + HotbarSlot.PageSize - 1) % HotbarSlot.PageSize;
    }
}
