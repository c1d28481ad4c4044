using UnityEngine;

public class DynamicWindowStatBar : MonoBehaviour {
	
	UnityEngine.Color DefaultColor_ = new UnityEngine.Color(0.77f, 0.37f, 0.02f);
	string StatName_ = "";
	
	public UILabel Label;
	private UISlider m_Slider;
	private ulong m_InstanceId;
	private DestructibleInstance m_DestructibleObject;	
	
	
	private void UpdateStatBar() {
		// Make sure we have a valid object
		if ( m_DestructibleObject == null ) {
			// Retried on every refresh, so a bar set up before its object is known starts filling
			// once the object appears.
			m_DestructibleObject = ClientObjectManager.Instance.GetDestructibleObjectById( m_InstanceId );
		} // IF
		
		if ( m_DestructibleObject != null ) {
			float currentValue = ( float )m_DestructibleObject.GetStatByName( StatName_ );
			// The maximum is read from the stat whose name is the given name plus "Max", e.g.
			// "Health" pairs with "HealthMax".
			float maxValue = ( float )m_DestructibleObject.GetStatByName( StatName_ + "Max" );
			
			// Prevent divide by zero
			if ( maxValue == 0 ) {
				m_Slider.value = 0.0f;
			} else {
				// Capped at 1 so a current value above the maximum still shows a full bar, e.g.
				// 150 / 100 gives 1.0, not 1.5.
				m_Slider.value = Mathf.Min( currentValue / maxValue, 1.0f );
			}
			
			if ( Label != null ) {
				Label.text = currentValue.ToString() + " / " + maxValue.ToString();
			} // IF
		} // IF
	} // UpdateStatBar()	
	
	
	// Initialize function		
	public void Initialize( float x, float y, int d, string n, string colorHex, ulong _instanceId, bool bIsVertical, DynamicWindow containerWindow ) {
		m_InstanceId = _instanceId;

		m_DestructibleObject = ClientObjectManager.Instance.GetDestructibleObjectById( m_InstanceId );	
		
		// Cache slider
		if ( m_Slider == null ) {
			m_Slider = GetComponent<UISlider>();				
		} // IF
		
		UnityEngine.Color ForegroundColor = DefaultColor_;
		if ( ( colorHex != null ) && ( colorHex != "" ) && ( colorHex.Length == 6 ) ) {
			ForegroundColor = ColorParser.ParseColor( colorHex, 0 );
		} // IF
		
		StatName_ = n;
		
		// Make sure we are activated, in case we were created while hidden.
		gameObject.SetActive( true );
		
		// Setup foregound
		UISprite Foreground = transform.Find("Foreground").GetComponent<UISprite>();
		Foreground.color = ForegroundColor;
		
		// Setup background
		UISprite Background = transform.Find("BG").GetComponent<UISprite>();
		Background.height = ( int )y;
		Background.width = ( int )x;
		Background.depth = d;
		Background.ResizeCollider();

		// Setup foreground
		UISprite BackGround = transform.Find("Foreground").GetComponent<UISprite>();
		BackGround.height = ( int )y;
		BackGround.width = ( int )x;
		// The fill is drawn one layer above the background and the label one above that.
		BackGround.depth = d + 1;
		BackGround.ResizeCollider();
		
		m_Slider.value = 0.0f;
		
		// Setup label
		Label.depth = d + 2;
		// Floored so the label sits on whole pixels, e.g. a 101 by 21 bar puts it at (50, -11).
		Label.transform.localPosition = new Vector3( Mathf.Floor( x / 2 ), Mathf.Floor( -y / 2 ) );
		
		// Rotate slider, if needed
		if ( bIsVertical == true ) {
			transform.rotation = Quaternion.Euler( 0, 0, 90 );
		} // IF
		
		// Initial update
		UpdateStatBar();

		// Setup reoccurring function to updated stat bars
		InvokeRepeating( "UpdateStatBar", 0.3f, 0.3f );
	} // Initialize	
	
	
	
	
	private void  OnMouseOver(){
		Label.gameObject.SetActive( true );
	}

	private void  OnMouseOut(){
		Label.gameObject.SetActive( false );
	}
}
