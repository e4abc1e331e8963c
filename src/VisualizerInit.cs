using UnityEngine;

public class VisualizerInit : MonoBehaviour {
	//Script of source audio levels
	//Скрипт по уровню аудиосигнала источника
	const int numSamples = 128;
	public int V_xnum = 1;
	public int V_ynum = 10;
	public float V_mnog = 1f; //multi
	public float V_max_freq = 0.75f; //Frequency limit as a percentage of 128 variables (max 100% = 128 values) //Ограничение по частоте в процентах от 128 переменных (макс 100% = 128 значений)
	public Color C_down; //minimum colour //Цвет минимума
	public Color C_up; //Maximum colour //Цвет максимума
	public float V_dark; //Brightness of object color to the left and right of 1st row colors1. 0-100 //Яркость изменения цвета объекта слева и справа от цветов 1 строки colors1. 0-100
	public bool isHorizontal; //Is it horizontal? //Горизонтально ли?
	public bool isVerticalColor; //Split the bar into rows vertically? //Разбивка полосы по строкам вертикально или нет
	private GameObject Obj_to_clone; //object to clone //Клонируемый объект
	public GameObject[] Obj_aud_sor = new GameObject[1]; //sources of audio. Any number of sources //Источники аудио. Сколько угодно источников, лишь бы присутствовал audiosorce
	public GameObject Obj_aud_list; //Listener //Слушатель
	private GameObject[,] Obj_clone = new GameObject[100,100]; //cloned object [Horizontal,Vertical]
	private GameObject Obj_frame; //frame: Visualizer_BG
	private float[] Vm_darker = new float[100]; //value luminance change for each line
	private int V_sources_num=0; //number of sounds //Количество звуков
	private float[] numberleft=new float[numSamples];  //left audio level spectrum //Спектр звука по уровню с левого порта 
	private float[] numberright=new float[numSamples]; //right audio level spectrum  //Спектр звука по уровню с правого порта 
	private float[] total= new float[numSamples]; //split spectrum audio level. EveryLevelValue = numberleft + numberright //спектр звука по уровню поделённый пополам. Каждое значение уровня = numberleft + numberright
	
	/// <summary>
	/// Builds the grid or bars once by cloning Visualizer_element inside Visualizer_BG, then
	/// destroys the template. This leaves only the clones as children of the frame.
	/// </summary>
	void Start () {
		Obj_to_clone=transform.FindChild("Visualizer_BG").FindChild("Visualizer_element").gameObject;
		Obj_frame=transform.FindChild("Visualizer_BG").gameObject;
		if (isHorizontal==true){
			if(isVerticalColor==false){
				InitHorGrid();		
			}
			else{
				InitHorLine();
			}
		}
		else{
			if (isVerticalColor==false){
				InitVertGrid();		
			}
			else{
				InitVertLine();
			}
		}
		Destroy(Obj_to_clone);
	}

	/// <summary>
	/// Linear step from V_min toward V_max. V_n = V_n_max would reach V_max, but callers pass
	/// indices below V_n_max. Example: 0 to 1 at step 2 of 4 gives 0.5.
	/// </summary>
	float V_middle (float V_min,float V_max,int V_n,int V_n_max){ //Temporary color selection for grid (V_n is current, V_n_max is total) //функция временного выбора цвета для грида (V_n-текущий, V_n_max-всего)
		float V_output=V_min+((V_max-V_min)*V_n/V_n_max);
		return V_output;
	}

	void Update(){
		// The count and both spectra are rebuilt every frame. With no listener and no sources the
		// count stays zero and no bar is touched.
		V_sources_num=0;
		for (int i = 0; i < numSamples; i++){ //обнуляем спектр
			numberleft[i] = 0;
			numberright[i] = 0;
		}
		if (Obj_aud_list!=null){ //Если есть слушатель, то записываем его данные в спектр
			V_sources_num++;
			// This replaces the zeroed arrays with new ones from the listener. Source spectra
			// below are then added on top of the listener's values.
			numberleft=AudioListener.GetSpectrumData(numSamples, 0, FFTWindow.BlackmanHarris);
			numberright=AudioListener.GetSpectrumData(numSamples, 1, FFTWindow.BlackmanHarris); 
		}
		// An empty array means no sources; otherwise only element 0 is checked for null. Every
		// element must carry an AudioSource, because the loop reads each one.
		if (Obj_aud_sor.Length!=0 && Obj_aud_sor[0]!=null){ //Если есть источники, то записываем их данные в спектр
			for (int i=0;i<Obj_aud_sor.Length;i++){
				V_sources_num++;  //Перебираем источники, увеличиваем количество источников звуков
				float[] numberleftsour = Obj_aud_sor[i].GetComponent<AudioSource>().GetSpectrumData(numSamples, 0, FFTWindow.BlackmanHarris);
				float[] numberrightsour = Obj_aud_sor[i].GetComponent<AudioSource>().GetSpectrumData(numSamples, 1, FFTWindow.BlackmanHarris);
				for (int n=0;n<numSamples;n++){ //Нужно домножить на громкость источника и сложить со спектром. Всё в 0-1
					// Each source is scaled by its own volume before it is summed with the others.
					numberleft[n]+=numberleftsour[n]*Obj_aud_sor[i].GetComponent<AudioSource>().volume; 
					numberright[n]+=numberrightsour[n]*Obj_aud_sor[i].GetComponent<AudioSource>().volume;
				}
			}
		}	
		if (V_sources_num!=0){ //если есть источники, выдаём средний спектр
			for (int i = 0; i < numSamples; i++){
				// Each bin is weighted by its index + 1, so higher bins count more and bin 0 is
				// never multiplied by zero. Dividing by the number of sources averages the
				// listener and every source together.
				float newtotal=V_mnog*(numberleft[i]+numberright[i])*(i+1)/V_sources_num; //совокупность каналов. КОличество значений уровня=128. i+1 потому, что на нулевом значении уровня может быть нолик
					// The level falls by 5% a frame but jumps straight up to a new peak, so the
					// bars rise at once and decay smoothly. Decay runs before the rise check, so a
					// peak is never damped in the frame it arrives.
					if (total[i]>newtotal){  //Данные для спектра идут в общее поле
						total[i]*=0.95f; //спектр приближается динамически
					}
				if (total[i]<newtotal){ //если значение стало выше
					total[i]=newtotal;
				}
			}
			
			// In horizontal layout the bars are the V_ynum rows; in vertical layout they are the
			// V_xnum columns.
			int grider=0;
			if (isHorizontal==true){
				grider=V_ynum;
			}
			else{
				grider=V_xnum;
			}
			
			// Bins per bar: the usable bin count is truncated to an integer first, then split
			// evenly. Example: 128*0.75 = 96 bins over 10 bars gives 9.6 bins per bar, so bar 0
			// reads bins 0-8 and bar 1 reads bins 9-18.
			float Grider_shirina=(int)(numSamples*V_max_freq)/(float)grider; //целое число значений уровней, которые вторгаются в область грида, градируемые по количеству отрисовки
			for (int iVis=0;iVis<grider;iVis++){ //распределяем данные спектра от минимума до максимума
				int count_zone=0;
				float V_value_sum=0; // gридный блок для отрисовки визуализации
				// Both bounds are truncated from the same float, so neighbouring bars share a
				// boundary and no bin is read twice or skipped. The bins read stay below
				// numSamples as long as V_max_freq is at most 1.
				for (int nVis=(int)(Grider_shirina*iVis);nVis<(int)(Grider_shirina*(iVis+1));nVis++){
					count_zone++;
					V_value_sum+=total[nVis];
				}

				// A bar can cover zero bins when the grid has more bars than usable bins (for
				// example 10 bars over 8 bins). It then reads as silence instead of dividing by
				// zero.
				if (count_zone==0){
					V_value_sum=0f;
				}
				else{
					V_value_sum/=count_zone;
				}
				
				// Clamped to 1, so the anchor and colour interpolation in the Vis methods stay
				// inside the frame.
				if (V_value_sum>1){
					V_value_sum=1;
				}

				if (isVerticalColor==true){
					if (isHorizontal==true){
						VisHorLine(iVis,V_value_sum);
					}
					else{
						VisVertLine(iVis,V_value_sum);
					}
				}
				else{
					if (isHorizontal==true){
						VisHorGrid(iVis,V_value_sum); //вывод масштабируемого массива по максимуму
					}
					else{
						VisVertGrid(iVis,V_value_sum); //вывод масштабируемого массива по максимуму
					}
				}
			}
		}
	}
	#region InitGrid
	void InitHorGrid (){
		// 0.98 of the frame is split into cells after a 0.01 margin, so cells run from 0.01 to
		// 0.99 of the frame.
		float A_Grid_step_width=0.98f/V_xnum;
		float A_Grid_step_hight=0.98f/V_ynum;
		for (int i=0;i<V_xnum;i++){
			for (int j=0;j<V_ynum;j++){
				Vector3 pos_new=new Vector3(0,0,0);
				GameObject temp=Instantiate(Obj_to_clone, pos_new, Quaternion.identity) as GameObject;
				temp.transform.parent=Obj_frame.transform;
				temp.transform.localScale=new Vector3(1,1,1);
				temp.GetComponent<UISprite>().SetAnchor(Obj_frame.transform);
				temp.GetComponent<UISprite>().leftAnchor.relative=0.01f+(i)*A_Grid_step_width;
				temp.GetComponent<UISprite>().rightAnchor.relative=0.01f+(i+1)*A_Grid_step_width;
				temp.GetComponent<UISprite>().bottomAnchor.relative=0.01f+(j)*A_Grid_step_hight;
				temp.GetComponent<UISprite>().topAnchor.relative=0.01f+(j+1)*A_Grid_step_hight;
				float A_color;
				if (V_ynum==1){
					A_color=1;
				}
				else{
					// Brightness peaks at the middle row and falls to V_dark at the first and last
					// rows. Example with V_ynum = 5 and V_dark = 0.4: rows 0-4 get 0.4, 0.7, 1,
					// 0.7, 0.4.
					A_color= V_dark+(1-V_dark)*(1-Mathf.Abs((V_ynum-1)-j*2)/(float)(V_ynum-1));
				}
				temp.GetComponent<UISprite>().color=new Vector4(
					V_middle(C_down.r,C_up.r,i,V_xnum)*A_color,V_middle(C_down.g,C_up.g,i,V_xnum)*A_color,V_middle(C_down.b,C_up.b,i,V_xnum)*A_color,
					V_middle(C_down.a,C_up.a,i,V_xnum));
				temp.GetComponent<UISprite>().alpha=0f;
				// Stored as [row, column], so the first index matches the bar index that Update
				// passes to VisHorGrid.
				Obj_clone[j,i]=temp;
			}
		}
	}

	void InitHorLine (){ //Для отображения полосой
		float A_Grid_step_width=0.98f; //размах x
		float A_Grid_step_hight=0.98f/V_ynum; //размах y
		for (int j=0;j<V_ynum;j++){
			Vector3 pos_new=new Vector3(0,0,0);
			GameObject temp=Instantiate(Obj_to_clone, pos_new, Quaternion.identity) as GameObject;
			temp.transform.parent=Obj_frame.transform;
			temp.transform.localScale=new Vector3(1,1,1);
			temp.GetComponent<UISprite>().SetAnchor(Obj_frame.transform);
			temp.GetComponent<UISprite>().leftAnchor.relative=0.01f+0*A_Grid_step_width;
			temp.GetComponent<UISprite>().rightAnchor.relative=0.01f+0*A_Grid_step_hight;
			temp.GetComponent<UISprite>().bottomAnchor.relative=0.01f+(j*A_Grid_step_hight);
			temp.GetComponent<UISprite>().topAnchor.relative=0.01f+(j+1)*A_Grid_step_hight;
			float A_color;
			if (V_ynum==1){
				A_color=1;
			}
			else{
				A_color= V_dark+(1-V_dark)*(1-Mathf.Abs((V_ynum-1)-j*2)/(float)(V_ynum-1));
			}
			temp.GetComponent<UISprite>().color=new Vector4(C_down.r*A_color,C_down.g*A_color,C_down.b*A_color,
			                                              	C_down.a);
			temp.GetComponent<UISprite>().alpha=0f;
			Obj_clone[j,0]=temp;
			// The per-row brightness is kept so the Vis methods can reapply it each frame while
			// they change the colour.
			Vm_darker[j]=A_color;
		}
	}

	void InitVertGrid (){
		float A_Grid_step_width=0.98f/V_xnum;
		float A_Grid_step_hight=0.98f/V_ynum;
		for (int i=0;i<V_xnum;i++){
			for (int j=0;j<V_ynum;j++){
				Vector3 pos_new=new Vector3(0,0,0);
				GameObject temp=Instantiate(Obj_to_clone, pos_new, Quaternion.identity) as GameObject;
				temp.transform.parent=Obj_frame.transform;
				temp.transform.localScale=new Vector3(1,1,1);
				temp.GetComponent<UISprite>().SetAnchor(Obj_frame.transform);
				temp.GetComponent<UISprite>().leftAnchor.relative=0.01f+i*A_Grid_step_width;
				temp.GetComponent<UISprite>().rightAnchor.relative=0.01f+(i+1)*A_Grid_step_width;
				temp.GetComponent<UISprite>().bottomAnchor.relative=0.01f+(j)*A_Grid_step_hight;
				temp.GetComponent<UISprite>().topAnchor.relative=0.01f+(j+1)*A_Grid_step_hight;
				float A_color;
				if (V_xnum==1){
					A_color=1;
				}
				else{
					A_color= V_dark+(1-V_dark)*(1-Mathf.Abs((V_xnum-1)-i*2)/(float)(V_xnum-1));
				}
				temp.GetComponent<UISprite>().color=new Vector4(
					V_middle(C_down.r,C_up.r,j,V_ynum)*A_color,V_middle(C_down.g,C_up.g,j,V_ynum)*A_color,V_middle(C_down.b,C_up.b,j,V_ynum)*A_color,
					V_middle(C_down.a,C_up.a,j,V_ynum));
				temp.GetComponent<UISprite>().alpha=0f;
				// Stored as [column, row], matching the bar index i that Update passes to
				// VisVertGrid.
				Obj_clone[i,j]=temp;
			}
		}
	}

	void InitVertLine (){ //Для отображения полосой
		float A_Grid_step_width=0.98f/V_xnum; //размах x
		float A_Grid_step_hight=0.98f; //размах y
		for (int i=0;i<V_xnum;i++){
			Vector3 pos_new=new Vector3(0,0,0);
			GameObject temp=Instantiate(Obj_to_clone, pos_new, Quaternion.identity) as GameObject;
			temp.transform.parent=Obj_frame.transform;
			temp.transform.localScale=new Vector3(1,1,1);
			temp.GetComponent<UISprite>().SetAnchor(Obj_frame.transform);
			temp.GetComponent<UISprite>().leftAnchor.relative=0.01f+i*A_Grid_step_width;
			temp.GetComponent<UISprite>().rightAnchor.relative=0.01f+(i+1)*A_Grid_step_width;
			temp.GetComponent<UISprite>().bottomAnchor.relative=0.01f+0*A_Grid_step_hight;
			temp.GetComponent<UISprite>().topAnchor.relative=0.01f+1*A_Grid_step_hight;
			float A_color;
			if (V_xnum==1){
				A_color=1;
			}
			else{
				A_color= V_dark+(1-V_dark)*(1-Mathf.Abs((V_xnum-1)-i*2)/(float)(V_xnum-1));
			}
			temp.GetComponent<UISprite>().color=new Vector4(
				V_middle(C_down.r,C_up.r,0,V_ynum)*A_color,V_middle(C_down.g,C_up.g,0,V_ynum)*A_color,V_middle(C_down.b,C_up.b,0,V_ynum)*A_color,
				V_middle(C_down.a,C_up.a,0,V_ynum));
			temp.GetComponent<UISprite>().alpha=0f;
			Obj_clone[i,0]=temp;
			// The per-column brightness is reused each frame by VisVertLine.
			Vm_darker[i]=A_color;
		}
	}
	#endregion
	#region VisGrid
	/// <summary>
	/// Cells below the level are fully shown. The first cell above it is partly faded, and every
	/// cell after that is hidden. Example with 4 cells and level 0.6: cells 0-1 get alpha 1, cell 2
	/// gets 0.6 - 0.5*0.6 = 0.3, and cell 3 gets 0.
	/// </summary>
	void VisVertGrid(int i,float V_value_sum){ //Вывод горки
		bool zone=false;
		for (int j=0;j<V_ynum;j++){
			if (zone==true){
				Obj_clone[i,j].GetComponent<UISprite>().alpha=0;
			}
			else{
				if (V_value_sum>=(j+1)/(float)V_ynum){
					Obj_clone[i,j].GetComponent<UISprite>().alpha=1;
				}
				else{
					Obj_clone[i,j].GetComponent<UISprite>().alpha=V_value_sum-((float)j/V_ynum)*V_value_sum;
					zone=true;
				}
			}
		}
	}

	void VisHorGrid(int i,float V_value_sum){ //Вывод горки
		bool zone=false;
		for (int j=0;j<V_xnum;j++){
			if (zone==true){
				Obj_clone[i,j].GetComponent<UISprite>().alpha=0;
			}
			else{
				if (V_value_sum>=(j+1)/(float)V_xnum){
					Obj_clone[i,j].GetComponent<UISprite>().alpha=1;
				}
				else{
					Obj_clone[i,j].GetComponent<UISprite>().alpha=V_value_sum-((float)j/V_xnum)*V_value_sum;
					zone=true;
				}
			}
		}
	}
	#endregion
	#region VisLine
	/// <summary>
	/// Near silence, the bar fades 0.02 per frame instead of vanishing at once. Otherwise its top
	/// is stretched to the level, and its colour is blended from C_down to C_up by that level.
	/// </summary>
	void VisVertLine(int i,float V_value_sum){ //Вывод горки
			if (V_value_sum<0.001){
				if (Obj_clone[i,0].GetComponent<UISprite>().alpha>0){
					Obj_clone[i,0].GetComponent<UISprite>().alpha-=0.02f;
				}
				Obj_clone[i,0].GetComponent<UISprite>().color=new Vector4(				                                                          
				                                                            	C_down.r*Vm_darker[i],C_down.g*Vm_darker[i],C_down.b*Vm_darker[i],
				                                                          Obj_clone[i,0].GetComponent<UISprite>().color.a);
			}
			else{
					Obj_clone[i,0].GetComponent<UISprite>().alpha=1;
					// The height follows the level inside the 0.01-0.99 margin. Example: a level
					// of 0.5 sets the top at 0.5.
					Obj_clone[i,0].GetComponent<UISprite>().topAnchor.relative=0.01f+0.98f*V_value_sum;
					Obj_clone[i,0].GetComponent<UISprite>().color=new Vector4(																			                                                          
				                                                           	  (C_down.r*(1-V_value_sum)+C_up.r*V_value_sum)*Vm_darker[i],
				    														  (C_down.g*(1-V_value_sum)+C_up.g*V_value_sum)*Vm_darker[i],
				    														  (C_down.b*(1-V_value_sum)+C_up.b*V_value_sum)*Vm_darker[i],
				    														  C_down.a*(1-V_value_sum)+C_up.a*V_value_sum);
			}
	}
	void VisHorLine(int i,float V_value_sum){ //Вывод горки
			if (V_value_sum<0.001){
				if (Obj_clone[i,0].GetComponent<UISprite>().alpha>0){
					Obj_clone[i,0].GetComponent<UISprite>().alpha-=0.02f;
				}
				Obj_clone[i,0].GetComponent<UISprite>().color= new Vector4(
				                                                              C_down.r*Vm_darker[i],C_down.g*Vm_darker[i],C_down.b*Vm_darker[i],
				                                                              Obj_clone[i,0].GetComponent<UISprite>().color.a);
			}
			else{
					Obj_clone[i,0].GetComponent<UISprite>().alpha=1;
					Obj_clone[i,0].GetComponent<UISprite>().rightAnchor.relative=0.01f+0.98f*V_value_sum;
					Obj_clone[i,0].GetComponent<UISprite>().color=new Vector4(
				                                                              (C_down.r*(1-V_value_sum)+C_up.r*V_value_sum)*Vm_darker[i],
				                                                              (C_down.g*(1-V_value_sum)+C_up.g*V_value_sum)*Vm_darker[i],
				        													  (C_down.b*(1-V_value_sum)+C_up.b*V_value_sum)*Vm_darker[i],
				                                                              C_down.a*(1-V_value_sum)+C_up.a*V_value_sum);
			}
	}
	#endregion
}
